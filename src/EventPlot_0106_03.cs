/*
 * Plays a two-character cutscene between Youmu and Sakuya, then unlocks a second Youmu entry the
 * first time the scene runs. As in the other plot scripts, it fades in, slides both casts in from
 * opposite sides, and opens the window. MoveToTop is called with the speaker's cast before each
 * subtitle. Every step is awaited in order, and Clean runs last.
 */
using System.Collections;

public class EventPlot_0106_03 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0106_03");
        yield return StartCoroutine(FadeIn());

        EventCast youmu = CreateCast(CharType.Youmu);
        EventCast sakuya = CreateCast(CharType.Sakuya);
        youmu.SetPosition(EventCast.Alignment.Outside_Left);
        sakuya.SetPosition(EventCast.Alignment.Outside_Right);
        youmu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        sakuya.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // Sakuya speaks first even though Youmu's cast was created first; the order of the
        // CreateCast calls does not set who talks.
        MoveToTop(sakuya);
        PrintSubtitleWithSpeed("く…。\nなるほど、なかなかやるわね。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.2f));

        MoveToTop(youmu);
        PrintSubtitleWithSpeed("魂魄の名にかけて、剣術で遅れを取るわけにはいきません。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.8f));

        MoveToTop(sakuya);
        PrintSubtitleWithSpeed("ふふ…。\nとはいえ、一矢は報いたつもりだけど。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.53f));

        MoveToTop(youmu);
        PrintSubtitleWithSpeed("それはどういう…\n！？\nいつの間にこんなところにナイフが…。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(2.0f));

        MoveToTop(sakuya);
        PrintSubtitleWithSpeed("いろいろ引き出しがあるのよ、私は。\nただのナイフ使いじゃないってこと。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(2.33f));

        MoveToTop(youmu);
        PrintSubtitleWithSpeed("…次はかならず、完膚無きまでに勝利します！", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.4f));

        MoveToTop(sakuya);
        PrintSubtitleWithSpeed("楽しみにしているわ。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(0.67f));

        // The check stops the unlock sound and message from repeating on later plays. Once
        // SaveData reports CharType.Youmu with 1 as unlocked, the whole block is skipped and the
        // scene goes straight to the closing wait. UnlockChar is called only after the message's
        // wait has finished.
        if (!SaveData.IsCharUnlocked(CharType.Youmu, 1))
        {
            PlaySE(EventPlot.EventSE.Unlock);
            SystemMessage("魂魄妖夢★が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Youmu, 1);
        }

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0106_03");
        Clean();
    }
}
