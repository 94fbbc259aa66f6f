/*
 * Plays a one-line scene: one cast moves from Outside_Right to Center, the window opens, and one
 * subtitle is printed and waited on. The scene then pauses, fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0201_52 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0201_52");

        yield return StartCoroutine(FadeIn());

        EventCast yukari = CreateCast(CharType.Yukari);
        yukari.SetPosition(EventCast.Alignment.Outside_Right);
        yukari.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(yukari);
        // MoveToTop is called before the line even though this is the only cast on stage.
        PrintSubtitleWithSpeed("ばいば～い、またね～♪", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.73f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0201_52");
        Clean();
    }

}
