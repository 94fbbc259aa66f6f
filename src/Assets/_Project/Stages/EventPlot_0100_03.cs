/*
 * Runs a two-character dialogue coroutine between Remilia and Cirno and then raises the allied
 * power gauge. Steps are strictly sequential because each fade, wait and subtitle is yielded. Only
 * the two MoveTo entrances run side by side, and the Wait(1f) after them is what holds back the
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0100_03 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
print("begin EventPlot_0100_03");
        
        // 暗転からのフェードイン
        yield return StartCoroutine(FadeIn());
        
        // キャストの作成
        EventCast remilia = CreateCast(CharType.Remilia);
        EventCast cirno = CreateCast(CharType.Cirno);
        
        // キャストの設定
        remilia.SetPosition(EventCast.Alignment.Outside_Left);
        cirno.SetPosition(EventCast.Alignment.Outside_Right);
        
        // 左と右から飛び交う
        remilia.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        cirno.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
        
        // 少し待機
        yield return StartCoroutine(Wait(1f));
        
        // 会話ウィンドウオープン
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(cirno);
        PrintSubtitleWithSpeed("レティを虐めるのはやめてよ！");
        // WaitSubtitle values follow character count over 15: 14 characters give 0.93, and the
        // closing 6-character line gives 0.4.
        yield return StartCoroutine(WaitSubtitle(0.93f));
        
		MoveToTop(remilia);
        PrintSubtitleWithSpeed("虐める？");
        yield return StartCoroutine(WaitSubtitle(0.27f));
        
		MoveToTop(cirno);
        PrintSubtitleWithSpeed("虐めてるじゃない！");
        yield return StartCoroutine(WaitSubtitle(0.6f));
        
		MoveToTop(remilia);
        PrintSubtitleWithSpeed("フフフ…虐めるっていうのはね…もっとこう…。");
        yield return StartCoroutine(WaitSubtitle(1.47f));
        
		MoveToTop(cirno);
        PrintSubtitleWithSpeed("ぎにゃー！！");
        yield return StartCoroutine(WaitSubtitle(0.4f));
        
        // 音
        PlaySE(EventSE.Good);
        
        // システムメッセージ
        SystemMessage("味方のパワーゲージが3上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        
        // プレイヤーゲージを上昇
        AddSpecaPower(0, 3f);
        
        // 少し待機
        yield return StartCoroutine(Wait(0.5f));
        
        // フェードアウトしてシーン終了
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0100_03");
        Clean();
    }
}
