/*
 * Plays a four-character dialogue scene that ends with a reward. Two casts come in from the left
 * and two from the right, each to its own slot. Eight timed lines pass between three of the
 * speakers, with MoveToTop bringing each one forward first. A system message with a sound effect
 * then announces the gain. AddSpecaPower grants it before the closing pause, fade out and Clean.
 */
using System.Collections;
using UnityEngine;


public class EventPlot_0104_00 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0104_00");
        yield return StartCoroutine(FadeIn());

        var reimu = CreateCast(CharType.Reimu);
        var remilia = CreateCast(CharType.Remilia);
        var ran = CreateCast(CharType.Ran);
        var tyen = CreateCast(CharType.Tyen);

        // The left pair starts off the left edge and the right pair off the right edge. Their four
        // MoveTo targets are all different, so no two casts finish on the same slot.
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Left);
        ran.SetPosition(EventCast.Alignment.Outside_Right);
        tyen.SetPosition(EventCast.Alignment.Outside_Right);

        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
        ran.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
        tyen.MoveTo(EventCast.Alignment.Right, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        // Each line follows the same three steps: MoveToTop on the speaker, print the line, then
        // wait for the given time. The per-line durations run from 0.73 up to 3.33.
        MoveToTop(ran);
        PrintSubtitleWithSpeed("どこの誰かと思ったら貴方でしたか。\n橙をいじめたというのは。");
        yield return StartCoroutine(WaitSubtitle(2));
        
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("いじめてなんかいないわよ。\n少し話を聞こうとしたら逃げ出すから、ちょっと追いかけただけよ。");
        yield return StartCoroutine(WaitSubtitle(3));

        MoveToTop(ran);
        PrintSubtitleWithSpeed("…そうでしたか。\n橙にちょっとした仕事を任せていたのですが、警戒し過ぎていたようです。お許し下さい。");
        yield return StartCoroutine(WaitSubtitle(3.33f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("ということらしいけど？");
        yield return StartCoroutine(WaitSubtitle(0.73f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("そういうことならまあいいけど…。\nそれはそれとして、私は幽々子に用事があるの。そこを通してもらえる？");
        yield return StartCoroutine(WaitSubtitle(3.33f));

        MoveToTop(ran);
        PrintSubtitleWithSpeed("申し訳ございません。\n紫様の命により、お通しすることはできません。");
        yield return StartCoroutine(WaitSubtitle(2.2f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("そういうと思ったわ。\n結局、幽々子と紫の思惑通りなのかしらねえ。");
        yield return StartCoroutine(WaitSubtitle(2.13f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("さあてねえ…。\nフフフ…。");
        yield return StartCoroutine(WaitSubtitle(0.87f));

        // The sound and message come first, and AddSpecaPower runs only after WaitSubtitle()
        // returns. The player sees the announcement before the value changes.
        PlaySE(EventSE.Good);
        SystemMessage("味方のパワーゲージが3上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        // The 3 matches the amount stated in the system message above, so the two must be changed
        // together. The first argument, 0, is passed as it stands.
        AddSpecaPower(0, 3);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0104_00");
        Clean();

        yield break;
    }
}
