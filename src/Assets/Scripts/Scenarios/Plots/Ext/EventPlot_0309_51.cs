using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0309_51 : EventPlot {
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0309_51");

        yield return StartCoroutine(FadeIn());

        var yuuka = CreateCast(CharType.Yuuka);

        yuuka.SetPosition(EventCast.Alignment.Outside_Right);

        // Not awaited; the Wait(1) below covers this 1-second move so the subtitle window opens
        // only once the cast has stopped.
        yuuka.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(yuuka);
        PrintSubtitleWithSpeed("攻撃っていうのはね、こうやってやるのよ？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.67f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0309_51");
        Clean();
    }
}
