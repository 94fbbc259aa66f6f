/*
 * Plays a cutscene between Yuyuko and Yukari, then unlocks a second Yuyuko entry if it is not
 * already unlocked. The scene fades in, slides both casts to the middle at once, and opens the
 * window. It then alternates six subtitle lines, calling MoveToTop with each speaker's cast first.
 * All steps are awaited one after another before the fade-out and Clean.
 */
using System.Collections;

public class EventPlot_0106_04 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0106_04");
        yield return StartCoroutine(FadeIn());

        EventCast yuyuko = CreateCast(CharType.Yuyuko);
        EventCast yukari = CreateCast(CharType.Yukari);
        yuyuko.SetPosition(EventCast.Alignment.Outside_Left);
        yukari.SetPosition(EventCast.Alignment.Outside_Right);
        yuyuko.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        yukari.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(yuyuko);
        // Every subtitle passes the same speed value, 0.0666666675f, which is 1/15 at float
        // precision. Only the WaitSubtitle argument differs from line to line.
        PrintSubtitleWithSpeed("紫～、よくも騙してくれたわね～？", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.07f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("よく言うわね、幽々子。\n分かっててノリノリだったくせに。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.87f));

        MoveToTop(yuyuko);
        PrintSubtitleWithSpeed("やっぱりわかる～？", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(0.6f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("ま、わかった上で知らないふりをしててくれたから、今回の計画がうまく行ったのは間違い無いわね。\n感謝してるわ。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(3.6f));

        MoveToTop(yuyuko);
        PrintSubtitleWithSpeed("お安いご用よ～。\n博麗の巫女に一泡吹かせた上に、美味しいお酒まで飲めるんだから言うことないわ～♪", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(3.2f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("ふふ…\nあとは最後の仕上げね…。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.07f));

        // The unlock runs only when SaveData reports CharType.Yuyuko with 1 as locked, so replays
        // skip both the Unlock sound and the message. The save is written after the message's wait
        // finishes.
        if (!SaveData.IsCharUnlocked(CharType.Yuyuko, 1))
        {
            PlaySE(EventPlot.EventSE.Unlock);
            SystemMessage("西行寺幽々子★が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Yuyuko, 1);
        }

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0106_04");
        Clean();
    }
}
