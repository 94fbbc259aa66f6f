/*
 * Plays a scene in which a single cast enters from Outside_Right to Center and speaks three lines
 * in a row, each waited on before the next. Nothing is unlocked or changed. The scene ends with a
 * half-second pause, FadeOut and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0202_10 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0202_10");

        yield return StartCoroutine(FadeIn());

        EventCast suika = CreateCast(CharType.Suika);
        suika.SetPosition(EventCast.Alignment.Outside_Right);
        suika.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(suika);
        PrintSubtitleWithSpeed("どいたどいたー！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.53f));

        MoveToTop(suika);
        // The longest line here, with two newlines, is given the largest wait value in this scene.
        PrintSubtitleWithSpeed("おいおい、おまえたち！\nなに私抜きで楽しそうなことやってんだー！\n困るねぇ、そういうことされちゃ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.27f));

        MoveToTop(suika);
        PrintSubtitleWithSpeed("さあいくよー！\nかかってきな！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.0f));

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0202_10");
        Clean();
    }

}
