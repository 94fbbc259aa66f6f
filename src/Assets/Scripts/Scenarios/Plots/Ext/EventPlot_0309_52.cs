using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0309_52 : EventPlot {
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0309_52");

        yield return StartCoroutine(FadeIn());

        var mokou = CreateCast(CharType.Mokou);

        mokou.SetPosition(EventCast.Alignment.Outside_Right);

        // Runs alongside the coroutine; Wait(1) below lasts as long as this 1-second move, so the
        // window opens after it settles.
        mokou.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(mokou);
        PrintSubtitleWithSpeed("唸れ右腕！\n霊山の神聖なる炎を受けてみろ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.73f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0309_52");
        Clean();
    }
}
