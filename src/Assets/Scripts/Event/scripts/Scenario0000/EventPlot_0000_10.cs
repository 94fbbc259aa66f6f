/*
 * Plays a two-character scene between Reimu and Yukari. Unlike the other plots here, the casts are
 * not slid in before the window opens: the window opens while both are still off screen, a
 * narration line prints with no speaker raised, and each cast then enters just before its first
 * line. Yukari later moves to Center and exits to the right, and the scene ends with the usual
 * pause, fade-out and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0000_10 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0000_10");

        // 暗転解除。
        yield return StartCoroutine(FadeIn());

        // キャスト生成。
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast yukari = CreateCast(CharType.Yukari);

        // 初期配置。
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        yukari.SetPosition(EventCast.Alignment.Outside_Right);

        // ウインドウ展開。
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // 字幕。
        PrintSubtitleWithSpeed("ある日の博麗神社…", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.6f));

        // MoveTo is not yielded on, so this line's subtitle is started right after the move begins
        // rather than after it ends.
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("あ、来た来た。遅いわよ、紫。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.93f));

        yukari.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
        MoveToTop(yukari);
        PrintSubtitleWithSpeed("これでも急いだほうよ。\nいきなり呼び出したりして、どういう風の吹き回しかしら？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.6f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("どうもこうもないわ。\n最近の妖怪連中、緊張感なさすぎだと思わない？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.2f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("やる気が感じられないのよ、やる気が！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.2f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("まあねえ…それじゃ、ちょっと趣向を変えたバトル…っていうのはどう？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.2f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("へえ、何か新しいルールがあるのかしら？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.27f));

        // Yukari's move to Center lasts 1f, and Wait(1f) holds the script for that span before her
        // next line.
        yukari.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("………。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.27f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("なるほど…。\nなかなか面白そうね…！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.2f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("気に入ってもらえて何よりよ。\nそれじゃ私は一旦戻るわね。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.87f));

        // This exit lasts 2f, twice the other moves, and Wait(2f) is sized to match; change both
        // together.
        yukari.MoveTo(EventCast.Alignment.Outside_Right, 2f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(2f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("楽しくなりそうね…。\nそれじゃ早速魔理沙を呼んで…と。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.8f));

        yield return StartCoroutine(Wait(0.5f));

        // 暗転。
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0000_10");
        Clean();
    }
}
