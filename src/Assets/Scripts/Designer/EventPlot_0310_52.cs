/*
 * Plays a short event in which Reisen slides in from off-screen right to center and the window
 * opens once she arrives. After being brought to the top she speaks a two-line subtitle, then the
 * scene fades out and cleans up.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0310_52 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0310_52");
        yield return StartCoroutine(FadeIn());
        
        var reisen = CreateCast(CharType.Reisen);
        reisen.SetPosition(EventCast.Alignment.Outside_Right);
        reisen.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reisen);
        PrintSubtitleWithSpeed("え、えっと…あの…\nが、頑張ります！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.63f));
        
        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0310_52");
        Clean();
    }
}
