/*
 * Plays a follow-up scene with the same three casts, start points and entry moves as
 * EventPlot_0000_01, then runs a fixed list of subtitle lines before fading out and calling Clean.
 * Each line raises its speaker with MoveToTop, prints with PrintSubtitleWithSpeed and yields on
 * WaitSubtitle, so lines appear strictly one after another.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0000_02 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0000_02");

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
        rumia.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1f));

        // ウインドウ展開。
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // 字幕。
        MoveToTop(rumia);
        // The WaitSubtitle argument differs per line (0.87f here, 0.33f for the next one) while
        // the speed argument stays fixed.
        PrintSubtitleWithSpeed("ぐわー。\nやられたのだ…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.87f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("やったぜ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.33f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("とまあ、これがご想像通りの結果ね。\nでも、浮かれてばかりもいられないわよ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.47f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("どういうことだ？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.53f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("さっきも言ったけど、これは陣取りゲーム。\nあの岩を壊さない限り、いくら敵を倒しても意味が無いの。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.27f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("そういやそんな事言ってたな。\nじゃあ倒し損なのか？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.67f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("そうでもないわ。\n倒した敵は、一定時間経つと復活するんだけど、それまでの間はなにもできないわ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.13f));

        // Reimu is raised again though she spoke the previous line; the call is repeated for each
        // of her consecutive lines, here three in a row.
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("つまり、それだけ岩を壊しやすくなるってことよ。\nもちろん、場合によるけどね。基本的には敵を倒しながら狙っていくことになるんじゃないかしら。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(4.6f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("逆に言えば、わたしたちだっていくら倒されても岩さえ守れればOKだし、生き残ってても岩を守れなければ意味はないのよ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.73f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("ふうむ…いろいろ考えることがあるんだなあ…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.47f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("ま、やってればそのうち慣れるわよ。きっとね。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.47f));

        // A fixed 0.5f wait separates the last subtitle from the fade-out.
        yield return StartCoroutine(Wait(0.5f));

        // 暗転。
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0000_02");
        Clean();
    }
}
