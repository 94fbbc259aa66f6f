using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0309_50 : EventPlot {
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0309_50");

        yield return StartCoroutine(FadeIn());

        var eiki = CreateCast(CharType.Eiki);

        eiki.SetPosition(EventCast.Alignment.Outside_Right);

        // The move is not awaited; Wait(1) below matches its 1-second duration so the window opens
        // only after the cast reaches the center.
        eiki.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(eiki);
        PrintSubtitleWithSpeed("我が審判は絶対…。\n何人たりとも逃れることはできません！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.97f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0309_50");
        Clean();
    }
}
