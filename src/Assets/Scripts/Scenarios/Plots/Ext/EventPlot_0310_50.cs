using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0310_50 : EventPlot {
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0310_50");

        yield return StartCoroutine(FadeIn());

        var toyohime = CreateCast(CharType.Toyohime);

        toyohime.SetPosition(EventCast.Alignment.Outside_Right);

        // The 1-second move is not awaited, so the Wait(1) below holds the window back until the
        // cast has reached the center.
        toyohime.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(toyohime);
        PrintSubtitleWithSpeed("蝶の羽ばたきすら嵐を招くというけれど、この扇子の起こすそよ風は、どんな風を巻き起こすと思う？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.53f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0310_50");
        Clean();
    }
}
