using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0309_10 : EventPlot {
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0309_10");
        yield return StartCoroutine(FadeIn());

        var eiki = CreateCast(CharType.Eiki);
        var remilia = CreateCast(CharType.Remilia);
        var yuuka = CreateCast(CharType.Yuuka);
        var suika = CreateCast(CharType.Suika);
        var mokou = CreateCast(CharType.Mokou);
        var kaguya = CreateCast(CharType.Kaguya);

        eiki.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Left);
        yuuka.SetPosition(EventCast.Alignment.Outside_Left);
        suika.SetPosition(EventCast.Alignment.Outside_Left);
        mokou.SetPosition(EventCast.Alignment.Outside_Right);
        // Remilia, Suika and Kaguya are placed off screen here but not moved until the second
        // part, so they stay hidden during the first exchange.
        kaguya.SetPosition(EventCast.Alignment.Outside_Right);

        eiki.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
        yuuka.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
        mokou.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(eiki);
        PrintSubtitleWithSpeed("さあ…いよいよ私の出番ですね。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.5f));
        MoveToTop(yuuka);
        PrintSubtitleWithSpeed("ウフフ…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.17f));
        MoveToTop(mokou);
        PrintSubtitleWithSpeed("わたしの炎に耐えられるかな？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.47f));

        // Each first-part cast leaves toward the side it entered from while the second group comes
        // in; all six moves start together, and the Wait(1) below covers their shared duration of
        // 1.
        eiki.MoveTo(EventCast.Alignment.Outside_Left, 1, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
        yuuka.MoveTo(EventCast.Alignment.Outside_Left, 1, iTween.EaseType.easeOutBack);
        suika.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
        mokou.MoveTo(EventCast.Alignment.Outside_Right, 1, iTween.EaseType.easeOutBack);
        kaguya.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("真の王の力…見せて差しあげるわ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.53f));
        MoveToTop(suika);
        PrintSubtitleWithSpeed("よ～し、今日も暴れるぞー！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.43f));
        MoveToTop(kaguya);
        PrintSubtitleWithSpeed("ちょっと！\nなんで妹紅が前なのよ！\n納得行かないんだけど！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.03f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0309_10");
        Clean();
    }
}
