/*
 * Plays a four-character scene and then runs three unlock blocks in order: Cirno, Daiyousei and
 * the next scenario. Dialogue follows the raise, print and wait pattern; after a 0.5f pause each
 * block checks its own flag, so any mix of them may run, and the fade-out and Clean follow.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0001_02 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0001_02");

        // 暗転解除。
        yield return StartCoroutine(FadeIn());

        // キャスト生成。
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast marisa = CreateCast(CharType.Marisa);
        EventCast cirno = CreateCast(CharType.Cirno);
        EventCast daiyousei = CreateCast(CharType.Daiyousei);

        // 初期配置。
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        marisa.SetPosition(EventCast.Alignment.Outside_Left);
        cirno.SetPosition(EventCast.Alignment.Outside_Right);
        daiyousei.SetPosition(EventCast.Alignment.Outside_Right);

        // 配置。
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
        marisa.MoveTo(EventCast.Alignment.Left, 1f, iTween.EaseType.easeOutBack);
        cirno.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
        daiyousei.MoveTo(EventCast.Alignment.Right, 1f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1f));

        // ウインドウ展開。
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // 字幕。
        MoveToTop(marisa);
        PrintSubtitleWithSpeed("よし、私たちの勝ちだぜ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.8f));

        MoveToTop(cirno);
        PrintSubtitleWithSpeed("さいきょーのあたいが負けるなんて…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.2f));

        MoveToTop(daiyousei);
        PrintSubtitleWithSpeed("チルノちゃん…勝ったことあったっけ…？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.27f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("さて、これからどうする？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.8f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("そうね…。\nせっかくだから吸血鬼のところにでも行こうかしら。あそこの連中にも付き合ってもらいましょう。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.4f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("なるほど、まずは手近なところからだな。\n早速行こうぜ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.8f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("あなた達も一緒に来る？\n面白いことがあるかもしれないわよ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.93f));

        MoveToTop(cirno);
        // This string has two line breaks, giving three lines, where the other lines in this plot
        // have at most one.
        PrintSubtitleWithSpeed("面白いこと！？\nいくいく！\n大ちゃんもいこう！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.53f));

        MoveToTop(daiyousei);
        PrintSubtitleWithSpeed("（だめだ…逆らう余地がない…）", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1f));

        yield return StartCoroutine(Wait(0.5f));

        // チルノ解禁処理。
        if (SaveData.IsCharUnlocked(CharType.Cirno, 0) == false)
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("チルノが使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));

            SaveData.UnlockChar(CharType.Cirno, 0);
        }
        // 大妖精解禁処理。
        if (SaveData.IsCharUnlocked(CharType.Daiyousei, 0) == false)
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("大妖精が使用可能になりました。");
            yield return StartCoroutine(WaitSubtitle(0f));

            SaveData.UnlockChar(CharType.Daiyousei, 0);
        }

        // シナリオ解禁処理。
        if (SaveData.IsScenarioUnlocked(0, 2) == false)
        {
            PlaySE(EventSE.Unlock);
            SystemMessage("Chapter1-3がアンロックされました。");
            yield return StartCoroutine(WaitSubtitle(0f));

            SaveData.UnlockScenario(0, 2);
        }

        // 暗転。
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0001_02");
        Clean();
    }
}
