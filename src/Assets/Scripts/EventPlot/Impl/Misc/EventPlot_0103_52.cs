/*
 * Plays a one-speaker scene. One cast slides from off the right edge to the center and shows one
 * timed line, then the scene fades out and runs Clean. The sequence matches EventPlot_0103_50 and
 * EventPlot_0103_51.
 */
using System.Collections;
using UnityEngine;


public class EventPlot_0103_52 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0103_52");
        yield return StartCoroutine(FadeIn());

        var ririka = CreateCast(CharType.Ririka);

        ririka.SetPosition(EventCast.Alignment.Outside_Right);
        ririka.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(ririka);
        PrintSubtitleWithSpeed("さあさあ、プリズムリバー三姉妹の演奏会だよー！");
        yield return StartCoroutine(WaitSubtitle(1.53f));

        // The half-second pause sits between the end of WaitSubtitle and the start of FadeOut.
        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0103_52");
        Clean();

        yield break;
    }
}
