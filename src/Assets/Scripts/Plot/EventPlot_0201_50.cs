/*
 * Plays a one-line scene: a single cast enters from Outside_Right to Center, the subtitle window
 * opens, one line is shown, and after a half-second pause the scene fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0201_50 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0201_50");

        yield return StartCoroutine(FadeIn());

        EventCast reimu = CreateCast(CharType.Reimu);
        reimu.SetPosition(EventCast.Alignment.Outside_Right);
        reimu.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reimu);
        // The string contains a newline, splitting the line into two parts.
        PrintSubtitleWithSpeed("幻想郷をも守るこの博麗大結界。\nあなたに打ち破ることができるかしら？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.27f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0201_50");
        Clean();
    }

}
