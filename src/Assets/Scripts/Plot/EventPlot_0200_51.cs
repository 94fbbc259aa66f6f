/*
 * Plays a one-line scene: one cast enters from Outside_Right to Center, the window opens, and one
 * subtitle is printed and waited on. After a half-second pause it fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0200_51 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0200_51");

        yield return StartCoroutine(FadeIn());

        EventCast alice = CreateCast(CharType.Alice);
        alice.SetPosition(EventCast.Alignment.Outside_Right);
        alice.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // The speaker is moved to the top before the line, as in the multi-speaker scenes.
        MoveToTop(alice);
        PrintSubtitleWithSpeed("わたしの人形は、色々な使い方ができるの。\nふふ…きっと楽しんでいただけると思うわ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.73f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0200_51");
        Clean();
    }

}
