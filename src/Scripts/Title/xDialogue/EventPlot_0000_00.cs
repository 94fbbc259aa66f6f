/*
 * Scripts one dialogue event on top of the base plot. After the base fade-in it creates two casts,
 * opens the window, shows a narration line, slides both casts in, then alternates lines between
 * them. Each spoken line is printed at speed 0.066666666 and followed by WaitSubtitle, which waits
 * for a click unless skipping. A short pause, FadeOut and Clean end it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// イベントシナリオ
/// </summary>
public class EventPlot_0000_00 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0000_00");
        yield return StartCoroutine(FadeIn());

        EventCast reimu = CreateCast(CharType.Reimu);
        // Created in this order, the first cast gets Priority 0 and the second 1.
        EventCast marisa = CreateCast(CharType.Marisa);

        // Both start outside the screen edges, so the MoveTo calls below slide them in.
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        marisa.SetPosition(EventCast.Alignment.Outside_Right);

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // Narration uses the timed overload and comes before any cast is brought to the front.
        PrintSubtitle("それからしばらくして…", 1.0f);
        yield return StartCoroutine(WaitSubtitle(1.0f));

        // Cast登場、移動
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        marisa.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        // Waits as long as the 1.0 second MoveTo, so both casts arrive before the dialogue starts.
        yield return StartCoroutine(Wait(1.0f));


        // The speaker is brought to priority 0 before each line; from 0 and 1, this swaps the two
        // casts.
        MoveToTop(marisa);
        PrintSubtitleWithSpeed("で、今日は一体なんなんだぜ？", 0.066666666f);
        // The time argument matters only while skipping, where it sets how long the line stays
        // before clearing.
        yield return StartCoroutine(WaitSubtitle(0.93f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("魔理沙、あなた前にスペルカードに代わる新しいルール無いかな、とか言ってたでしょ。", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(2.67f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("ああ、言った言った。\nなにしろアイツら最近やる気ないしな。", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(1.93f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("ちょっと紫から聞いたルールがあるんだけど、やってみない？", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(1.87f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("ほー、そんなのがあるのか。\n面白そうだ。さっそくやってみようぜ！", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(2.13f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("まあ、もう始まってるんだけどね。\nで、どんな遊びかというと…大雑把に言うと、陣取りゲームってとこかしら。", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(3.47f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("陣取りゲーム？\nこの、わたしらの後ろにある変な岩みたいのがなんか関係あるのか？どっかで見た気がするが…。", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(3.47f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("紫がどこからかかっぱらってきたらしいわ。\n簡単にいえば、これを相手に壊されると負け。相手のを壊せば勝ち。シンプルでしょう？", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(4.07f));


        MoveToTop(marisa);
        PrintSubtitleWithSpeed("うん、まあわかりやすいな。\nでも、「相手の」ってどこにあるんだ？", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(2.13f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("画面右のほうにいけばわかるわ。\nとりあえず移動してみましょう。", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(2.07f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("どうやって移動するんだぜ？", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(0.87f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("いきたい場所を左クリックすればOKよ。\n自動的にそこまで移動するわ。", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(2.2f));

        // Already at the front from the previous line, so MoveToTop returns at once.
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("さらに遠くに行きたければ、どんどんクリックしてみて。マウスホイールを回せば、カメラのズームを変えることが出来るわよ。", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(3.87f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("あと、カメラを一番引いた状態にするには、キーボードの「W」キーを押してね。遠くへ行きたい時は、この画面で指定するといいわ。", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(4.03f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("よし、移動方法はわかった！\nそれじゃとりあえず右のほうへ行ってみるぜ。", 0.066666666f);
        yield return StartCoroutine(WaitSubtitle(2.33f));

        yield return StartCoroutine(Wait(0.5f));
        // Pause before FadeOut, which restores normal speed if the event was skipped.
        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0000_00");

        // Must come last, because it nulls props and destroys this object.
        Clean();
    }
}
