/*
 * Plays a short scripted scene in which three casts enter from the screen edges and each speaks
 * one subtitle line in turn. Then any unlocks the save data does not yet hold are announced and
 * saved before the scene fades out. Yielding on coroutines started through the EventPlot base
 * keeps fades, waits and subtitles strictly in sequence. Cast moves are started without waiting,
 * so they overlap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0309_00 : EventPlot {
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0309_00");
        yield return StartCoroutine(FadeIn());

        var eiki = CreateCast(CharType.Eiki);
        var yuuka = CreateCast(CharType.Yuuka);
        var mokou = CreateCast(CharType.Mokou);

        eiki.SetPosition(EventCast.Alignment.Outside_Left);
        yuuka.SetPosition(EventCast.Alignment.Outside_Left);
        mokou.SetPosition(EventCast.Alignment.Outside_Right);

        // The three MoveTo calls are not yielded, so the casts slide in together, and the Wait(1)
        // below holds the script for the same 1 passed as each move's duration.
        eiki.MoveTo(EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
        yuuka.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
        mokou.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(eiki);
        PrintSubtitleWithSpeed("黒白はっきりつけられてしまいました…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.63f));

        MoveToTop(yuuka);
        PrintSubtitleWithSpeed("私の花が…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.2f));

        MoveToTop(mokou);
        PrintSubtitleWithSpeed("強いな、お前ら。\nでも、これからが本番らしいぞ。\nしかも…ちょっと遠くへいかされるみたいだな。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.63f));

        // Each unlock is guarded by its save check, so replaying the scene skips the message for
        // anything already unlocked. The save is written only after the message's wait returns.
        if(!SaveData.IsCharUnlocked(CharType.Eiki, 1)) {
            PlaySE(EventSE.Unlock);
            SystemMessage("四季映姫★が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Eiki, 1);
        }

        if(!SaveData.IsCharUnlocked(CharType.Kaguya, 1)) {
            PlaySE(EventSE.Unlock);
            SystemMessage("蓬莱山輝夜★が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockChar(CharType.Kaguya, 1);
        }

        if(!SaveData.IsScenarioUnlocked(3, 10)) {
            PlaySE(EventSE.Unlock);
            SystemMessage("ExtraChapter3がアンロックされました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            SaveData.UnlockScenario(3, 10);
        }

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0309_00");
        Clean();
    }
}
