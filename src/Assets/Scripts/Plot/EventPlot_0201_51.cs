/*
 * Plays a one-line scene for a single cast that slides in from Outside_Right to Center. One
 * subtitle is printed and waited on, then a half-second pause, FadeOut and Clean close the scene.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0201_51 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0201_51");

        yield return StartCoroutine(FadeIn());

        EventCast remilia = CreateCast(CharType.Remilia);
        remilia.SetPosition(EventCast.Alignment.Outside_Right);
        remilia.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(remilia);
        // The subtitle is printed at the same speed value as the other lines in these scenes.
        PrintSubtitleWithSpeed("闇を切り裂きし神槍よ…\n全てを貫け！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.2f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0201_51");
        Clean();
    }

}
