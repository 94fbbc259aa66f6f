/*
 * Shows one line from Letty, who enters alone to Center, then fades out with no reward or unlock.
 * The order is fade in, entrance, Wait(1f), window, one subtitle, Wait(0.5f), fade out, Clean.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0100_50 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
print("begin EventPlot_0100_50");
        
        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast letty = CreateCast(CharType.Letty);

        // キャストの設定
        letty.SetPosition(EventCast.Alignment.Outside_Right);

        // それぞれの立ち位置へ移動
        letty.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
        
        // 少し待機
        yield return StartCoroutine(Wait(1f));
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(letty);
        PrintSubtitleWithSpeed("冬の力、とくと味わいなさい！");
        // The delay is character count over 15: 14 characters give 0.93.
        yield return StartCoroutine(WaitSubtitle(0.93f));
        
        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0100_50");
        Clean();
    }
}
