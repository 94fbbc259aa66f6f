/*
 * Cirno enters alone from Outside_Right to Center and speaks one two-line subtitle. The scene then
 * fades out and calls Clean without granting anything, with every step except the entrance yielded
 * in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0100_51 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
print("begin EventPlot_0100_51");
        
        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast cirno = CreateCast(CharType.Cirno);

        // キャストの設定
        cirno.SetPosition(EventCast.Alignment.Outside_Right);

        // それぞれの立ち位置へ移動
        cirno.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
        
        // 少し待機
        yield return StartCoroutine(Wait(1f));
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(cirno);
        PrintSubtitleWithSpeed("いっけ～！\nみんな凍っちゃえー！");
        // Five characters, the \n and 10 more make 16, and 16 over 15 gives 1.07.
        yield return StartCoroutine(WaitSubtitle(1.07f));
        
        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0100_51");
        Clean();
    }
}
