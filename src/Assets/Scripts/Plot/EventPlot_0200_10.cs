/*
 * Plays a scripted dialogue scene as a Unity coroutine. After the fade-in, three of the six
 * created casts slide in, speak one subtitle line each, and are then swapped for the other three,
 * who also speak one line each. Each step is yielded through StartCoroutine, so a step starts only
 * after the previous one finishes. The MoveTo calls are not yielded and run at the same time, and
 * the Wait of 1.0 second after them matches their 1.0-second duration.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0200_10 : EventPlot {

    /// <summary>
    /// Overrides the EventPlot hook; the returned enumerator drives the whole scene, one yield per
    /// timed step.
    /// </summary>
    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0200_10");

        yield return StartCoroutine(FadeIn());

        // All six casts are created up front; meirin, patchouli and ran stay at their outside
        // positions until the second exchange.
        EventCast sakuya = CreateCast(CharType.Sakuya);
        EventCast meirin = CreateCast(CharType.Meirin);
        EventCast alice = CreateCast(CharType.Alice);
        EventCast patchouli = CreateCast(CharType.Patchouli);
        EventCast youmu = CreateCast(CharType.Youmu);
        EventCast ran = CreateCast(CharType.Ran);
        sakuya.SetPosition(EventCast.Alignment.Outside_Left);
        meirin.SetPosition(EventCast.Alignment.Outside_Left);
        alice.SetPosition(EventCast.Alignment.Outside_Left);
        patchouli.SetPosition(EventCast.Alignment.Outside_Left);
        youmu.SetPosition(EventCast.Alignment.Outside_Right);
        ran.SetPosition(EventCast.Alignment.Outside_Right);
        sakuya.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        alice.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
        youmu.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(sakuya);
        PrintSubtitleWithSpeed("さて、これからは腕試しの時間でございます。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.4f));

        MoveToTop(alice);
        PrintSubtitleWithSpeed("私たちに勝つことが出来れば…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.0f));

        MoveToTop(youmu);
        PrintSubtitleWithSpeed("さらに先へ進むことができるとのことです。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.33f));

        // The outgoing and incoming casts all move in the same frame, so the swap takes one shared
        // second rather than six.
        sakuya.MoveTo(EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
        meirin.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        alice.MoveTo(EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
        patchouli.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
        youmu.MoveTo(EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
        ran.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        MoveToTop(meirin);
        PrintSubtitleWithSpeed("門を守るだけが能じゃありませんよ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.13f));

        MoveToTop(patchouli);
        PrintSubtitleWithSpeed("何言ってるのかしら。\nしょっちゅう突破されてるじゃない…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.93f));

        MoveToTop(ran);
        PrintSubtitleWithSpeed("まあまあ。\nともかくがんばりましょう！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.27f));

        // A short pause after the last line comes before FadeOut; Clean runs only after the fade
        // has finished.
        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0200_10");
        Clean();
    }

}
