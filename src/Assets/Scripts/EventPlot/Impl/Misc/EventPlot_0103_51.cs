/*
 * Plays a one-speaker scene. One cast enters from the right to the center, shows a single timed
 * line, and the scene fades out and runs Clean. The steps are the same as EventPlot_0103_50, with
 * a different cast and line.
 */
using System.Collections;
using UnityEngine;


public class EventPlot_0103_51 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0103_51");
        yield return StartCoroutine(FadeIn());

        var meruran = CreateCast(CharType.Meruran);

        meruran.SetPosition(EventCast.Alignment.Outside_Right);
        meruran.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);

        // Wait(1) uses the same value as the MoveTo duration, so the window opens after the
        // entrance tween has had time to run.
        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(meruran);
        PrintSubtitleWithSpeed("この曲、あなたの好みに合うかしら？");
        yield return StartCoroutine(WaitSubtitle(1.13f));

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0103_51");
        Clean();

        yield break;
    }
}
