/*
 * Plays a one-line scene in which a single cast slides in from Outside_Right to Center and says
 * one short subtitle line. The scene fades out and calls Clean after a half-second pause.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0200_52 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0200_52");

        yield return StartCoroutine(FadeIn());

        EventCast youmu = CreateCast(CharType.Youmu);
        youmu.SetPosition(EventCast.Alignment.Outside_Right);
        youmu.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(youmu);
        PrintSubtitleWithSpeed("…斬る！", 0.06666667f);
        // The wait value here is the smallest of these scenes' dialogue waits.
        yield return StartCoroutine(WaitSubtitle(0.27f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0200_52");
        Clean();
    }

}
