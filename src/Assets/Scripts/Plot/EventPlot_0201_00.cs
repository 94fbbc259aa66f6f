/*
 * Plays a three-speaker scene and, the first time it reaches the end, unlocks a scenario. Three
 * casts enter from the outside alignments and speak one line each. SaveData is then checked for
 * scenario indices 2, 2; if it is still locked, a sound and a system message play before the
 * unlock is saved. A pause, FadeOut and Clean end the scene.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0201_00 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0201_00");

        yield return StartCoroutine(FadeIn());

        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast remilia = CreateCast(CharType.Remilia);
        EventCast yukari = CreateCast(CharType.Yukari);
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Left);
        yukari.SetPosition(EventCast.Alignment.Outside_Right);
        reimu.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
        yukari.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("むー、まさか負けるとは…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.87f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("フフフ…\nさすがにここまで来てるだけあるわね。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.53f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("さあ、いよいよ次が最後よ。\nあなたにクリアできるかしら…？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.93f));

        // Because of this guard, replays skip the sound and message once the scenario has been
        // saved as unlocked.
        if (!SaveData.IsScenarioUnlocked(2, 2)) {
            PlaySE(EventSE.Unlock);
            SystemMessage("Chapter3-3がアンロックされました。");
            // The system message is waited on with 0.0, where dialogue lines pass positive values.
            yield return StartCoroutine(WaitSubtitle(0.0f));
            // The unlock is written only after the message wait returns, so the save follows the
            // on-screen notice.
            SaveData.UnlockScenario(2, 2);
        }

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0201_00");
        Clean();
    }

}
