/*
 * Plays a scene in which one cast speaks three consecutive lines and, the first time it runs,
 * unlocks that character. The unlock check reads SaveData with CharType.Suika and index 0. Only
 * when that is still locked does the scene play a sound, show a system message, wait on it, and
 * then save the unlock.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0202_00 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0202_00");

        yield return StartCoroutine(FadeIn());

        EventCast suika = CreateCast(CharType.Suika);
        suika.SetPosition(EventCast.Alignment.Outside_Right);
        suika.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(suika);
        PrintSubtitleWithSpeed("おまえら、私にケンカで勝つとはなかなかやるね！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.53f));

        // MoveToTop is repeated before every line, even with one speaker, following the same
        // per-line pattern as the other scenes.
        MoveToTop(suika);
        PrintSubtitleWithSpeed("よーし、わかった、私も混ぜてもらうよ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.27f));

        MoveToTop(suika);
        PrintSubtitleWithSpeed("楽しみだねぇ。\nいろいろなヤツとケンカできるんだろう？\nははは、よろしくな！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.53f));

        // Guarded so a replay after the unlock is saved skips the sound and message.
        if (!SaveData.IsCharUnlocked(CharType.Suika, 0)) {
            PlaySE(EventSE.Unlock);
            SystemMessage("伊吹萃香が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0.0f));
            // Written after the message wait, so the save happens only once the notice has been
            // shown.
            SaveData.UnlockChar(CharType.Suika, 0);
        }

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0202_00");
        Clean();
    }

}
