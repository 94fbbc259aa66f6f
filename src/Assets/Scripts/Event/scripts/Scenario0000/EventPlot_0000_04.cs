/*
 * Plays a three-character scene and, the first time through, unlocks the next scenario. After the
 * usual fade-in, placement and window, Rumia leaves the stage partway through the dialogue, the
 * talk continues without her, and the unlock block runs before the fade-out and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0000_04 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0000_04");

        // 暗転解除。
        yield return StartCoroutine(FadeIn());

        // キャスト生成。
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast marisa = CreateCast(CharType.Marisa);
        EventCast rumia = CreateCast(CharType.Rumia);

        // 初期配置。
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        marisa.SetPosition(EventCast.Alignment.Outside_Left);
        rumia.SetPosition(EventCast.Alignment.Outside_Right);

        // 配置。
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
        marisa.MoveTo(EventCast.Alignment.Left, 1f, iTween.EaseType.easeOutBack);
        // Rumia stops at Right here rather than Mid_Right, the spot she later leaves from.
        rumia.MoveTo(EventCast.Alignment.Right, 1f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1f));

        // ウインドウ展開。
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // 字幕。
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("おめでとう。これでわたしたちの勝ちね。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.27f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("楽勝だな！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.33f));

        MoveToTop(rumia);
        PrintSubtitleWithSpeed("くそー、覚えてるのだー！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.8f));

        // Rumia's exit to Outside_Right is waited on for its full 1f before the next subtitle
        // starts.
        rumia.MoveTo(EventCast.Alignment.Outside_Right, 1f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("よし、もう完全にこのルールをマスターしたな。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.47f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("何言ってるのよ。まだまだこれからよ？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.2f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("え、マジか？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.4f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("そうよ。\n肝心のスペルカードとか、あとは…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.47f));

        // No MoveToTop precedes this line, so Reimu, raised just above, stays on top while it
        // prints; no cast is created for this speaker.
        PrintSubtitleWithSpeed("ちょっとあんたたち！見てたわよ！\nサイキョーのあたいが懲らしめてあげるわ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.47f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("…ちょうどいいわね。\nそれじゃ、続きは次のチャプターで説明するわ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.2f));

        yield return StartCoroutine(Wait(0.5f));

        // シナリオ解禁処理。
        if (SaveData.IsScenarioUnlocked(0, 1) == false)
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("Chapter1-2がアンロックされました。");
            yield return StartCoroutine(WaitSubtitle(0f));

            SaveData.UnlockScenario(0, 1);
        }

        // 暗転。
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0000_04");
        Clean();
    }
}
