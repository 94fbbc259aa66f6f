/*
 * Plays a three-line post-battle scene and then unlocks one scenario entry if the save reports it
 * as still locked. Two casts enter from the left to Center and Left and one from the right to
 * Right; each speaks once in turn. The guarded unlock uses the same order as the other reward
 * blocks before the closing pause, fade-out and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0200_00 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin " + this.GetType().Name);

        // フェードイン
        yield return StartCoroutine(FadeIn());

        //キャラの名前を表示する為のキャストを用意
        EventCast Sakuya = CreateCast(CharType.Sakuya);
        EventCast Alice = CreateCast(CharType.Alice);
        EventCast Youmu = CreateCast(CharType.Youmu);

        // 初期配置は画面外
        Sakuya.SetPosition(EventCast.Alignment.Outside_Left);
        Alice.SetPosition(EventCast.Alignment.Outside_Left);
        Youmu.SetPosition(EventCast.Alignment.Outside_Right);

        Sakuya.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
        Alice.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
        Youmu.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

        // キャラの表示アニメーション終了を待って、字幕ウインドウをオートで表示する
        yield return StartCoroutine(Wait(1));
        yield return StartCoroutine(AutoOpenWindow(0.5f));
        //ここから会話
        MoveToTop(Sakuya);
        PrintSubtitleWithSpeed("悔しいけれど私たちの負けです。", EventPlot.SubtitleSpeed_Normal);

        // These waits use plain values with no trailing comment, but they serve the same purpose:
        // the seconds before the next speaker's line.
        yield return StartCoroutine(WaitSubtitle(1f));
        MoveToTop(Alice);
        PrintSubtitleWithSpeed("でも、次の連中は、一筋縄ではいかないわよ。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.4f));
        MoveToTop(Youmu);
        PrintSubtitleWithSpeed("さあ、皆様がお待ちです。\nご武運を…。", EventPlot.SubtitleSpeed_Normal);

        yield return StartCoroutine(WaitSubtitle(1.27f));

        if (!SaveData.IsScenarioUnlocked(2, 1))
        {
            // The unlock sound, message and zero-second wait play only when IsScenarioUnlocked
            // reports the pair as locked; otherwise the scene goes straight to the closing pause.
            PlaySE(EventSE.Unlock);
            SystemMessage("Chapter3-2がアンロックされました。");
            yield return StartCoroutine(WaitSubtitle(0f));
            // The scenario is written only after the message wait returns, using the same pair of
            // numbers as the check above.
            SaveData.UnlockScenario(2, 1);
        }

        // The 0.5 s pause runs whether or not the unlock fired, so replays fade out with the same
        // timing.
        yield return StartCoroutine(Wait(0.5f)); // 余韻を持たせる

        // フェードアウト
        yield return StartCoroutine(FadeOut());

        print("end " + this.GetType().Name);

        Clean();
    }
}
