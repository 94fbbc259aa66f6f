/*
 * Plays a two-round dialogue scene with six casts. Reimu, remilia and yukari enter and speak in
 * turn. All three then leave while marisa, frandre and yuyuko, held at the outside alignments,
 * move in and speak. Every timed step is yielded through StartCoroutine, while the MoveTo calls
 * within a round run together.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0201_10 : EventPlot {

    /// <summary>
    /// Overrides the EventPlot hook; StartCoroutine calls nest inside it, so each step blocks the
    /// next until it completes.
    /// </summary>
    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0201_10");

        yield return StartCoroutine(FadeIn());

        // All six casts exist from the start; marisa, frandre and yuyuko are only placed at
        // outside positions and not moved until the second round.
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast marisa = CreateCast(CharType.Marisa);
        EventCast remilia = CreateCast(CharType.Remilia);
        EventCast frandre = CreateCast(CharType.Frandre);
        EventCast yukari = CreateCast(CharType.Yukari);
        EventCast yuyuko = CreateCast(CharType.Yuyuko);
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        marisa.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Left);
        frandre.SetPosition(EventCast.Alignment.Outside_Left);
        yukari.SetPosition(EventCast.Alignment.Outside_Right);
        yuyuko.SetPosition(EventCast.Alignment.Outside_Right);
        reimu.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
        yukari.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
        // The 1.0-second Wait matches the MoveTo duration, so the window opens after the three
        // entrances have settled.
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("ようやく私の出番ね！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.67f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("フフフ…\n本気の私たちに勝てるとでも思ってるのかしら？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.8f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("せいぜい楽しませて頂戴ね。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.87f));

        // These six moves start in the same frame, so one group leaves while the other enters, and
        // the Wait below covers both.
        reimu.MoveTo(EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
        yukari.MoveTo(EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
        marisa.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        frandre.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
        yuyuko.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("おいおい、私たちを忘れてもらっちゃ困るぜ？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.4f));

        MoveToTop(frandre);
        PrintSubtitleWithSpeed("あはははは！\nおもしろそー！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.93f));

        MoveToTop(yuyuko);
        PrintSubtitleWithSpeed("それじゃいくわよ～♪", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.67f));

        // A half-second pause after the last line, then FadeOut; Clean is reached only after the
        // fade completes.
        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0201_10");
        Clean();
    }

}
