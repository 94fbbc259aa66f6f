/*
 * Plays a short event: fade in, then Yorihime slides from off-screen right to center over one
 * second. The window opens, she is brought to the top and speaks one subtitle line, then the scene
 * fades out and is cleaned up.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0310_51 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0310_51");
        yield return StartCoroutine(FadeIn());
        
        var yorihime = CreateCast(CharType.Yorihime);
        yorihime.SetPosition(EventCast.Alignment.Outside_Right);
        yorihime.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        
        yield return StartCoroutine(Wait(1.0f));
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(yorihime);
        PrintSubtitleWithSpeed("女神を閉じ込める祇園様の力！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.47f));
        
        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0310_51");
        Clean();
    }
}
