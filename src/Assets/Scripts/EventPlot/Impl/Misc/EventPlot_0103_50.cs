/*
 * Plays a one-speaker scene. A single cast slides in from off the right edge to the center and
 * says one timed line, then the scene fades out and runs Clean. EventPlot_0103_51 and
 * EventPlot_0103_52 follow the same layout.
 */
using System.Collections;
using UnityEngine;


public class EventPlot_0103_50 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0103_50");
        yield return StartCoroutine(FadeIn());

        var runasa = CreateCast(CharType.Runasa);

        runasa.SetPosition(EventCast.Alignment.Outside_Right);
        runasa.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(runasa);
        PrintSubtitleWithSpeed("聴かせてあげるわ、わたしのヴァイオリン！");
        yield return StartCoroutine(WaitSubtitle(1.33f));

        // This adds half a second after WaitSubtitle returns and before FadeOut starts.
        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0103_50");
        Clean();

        yield break;
    }
}
