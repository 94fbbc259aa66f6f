/*
 * Plays a one-line scene: after the fade-in, one cast slides from Outside_Right to Center, the
 * window opens, and one subtitle is shown and waited on. The scene then fades out and Clean runs.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0200_50 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0200_50");

        yield return StartCoroutine(FadeIn());

        EventCast sakuya = CreateCast(CharType.Sakuya);
        sakuya.SetPosition(EventCast.Alignment.Outside_Right);
        sakuya.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        // Lasts as long as the 1.0-second move, so the window opens only after the entrance ends.
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(sakuya);
        PrintSubtitleWithSpeed("変幻自在のこの投げナイフ…。\nあなたにかわせますか？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.73f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0200_50");
        Clean();
    }

}
