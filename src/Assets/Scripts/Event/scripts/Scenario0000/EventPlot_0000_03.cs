/*
 * Plays a two-character scene with Reimu and Marisa: fade in, slide both casts in from opposite
 * edges, open the window, run seven subtitle lines, pause 0.5f, fade out and call Clean. Nothing
 * here touches save data.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0000_03 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0000_03");

        // 暗転解除。
        yield return StartCoroutine(FadeIn());

        // キャスト生成。
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast marisa = CreateCast(CharType.Marisa);

        // 初期配置。
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        marisa.SetPosition(EventCast.Alignment.Outside_Right);

        // 配置。
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
        marisa.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1f));

        // ウインドウ展開。
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // 字幕。
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("あれが相手の岩よ。\nどんどん攻撃して壊しましょう。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.67f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("まかしとけ！\n壊すのは得意分野だからな。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.33f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("イヤな得意分野ね…。\nそうそう。あの岩自体も攻撃能力を持ってるから気をつけてね。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.67f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("そういう大事なことは先に言ってくれ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.2f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("あと、逆に自分の陣地にある岩の近くにいると、徐々にHPが回復していくわ。傷ついたらいったん退くのも手よ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.4f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("もちろん相手の岩も同じ機能を持っているわ。\nなので、HPの少ない相手はなるべく逃さずトドメを刺すといいわ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.47f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("よし、わかったぜ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.6f));

        yield return StartCoroutine(Wait(0.5f));

        // 暗転。
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0000_03");
        Clean();
    }
}
