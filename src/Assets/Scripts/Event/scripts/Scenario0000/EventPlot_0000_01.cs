/*
 * Plays a scripted three-character scene as a coroutine: PlaySub fades in, creates casts for
 * Reimu, Marisa and Rumia, places them off screen and slides them in, opens the window, then
 * prints a fixed run of subtitle lines. Each line raises its speaker with MoveToTop and is
 * followed by a yielded WaitSubtitle, so one line ends before the next speaker is raised. Every
 * step is yielded in order except the MoveTo calls, which are made back to back without a yield.
 * After a half-second pause the scene fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0000_01 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0000_01");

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
        // All three MoveTo calls are made in the same frame with a 1f duration, so this single
        // Wait(1f) spans all of them before the window opens.
        yield return StartCoroutine(Wait(1f));

        // ウインドウ展開。
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // 字幕。
        MoveToTop(rumia);
        // ルーミアの「うわっ！」
        PrintSubtitleWithSpeed("うわっ！\nいきなりなにをするのだー！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.2f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("おっと。\nいきなりルーミアが出てきたから、思わず撃っちまったぜ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.13f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("わたしたちの足元に魔方陣が出てるでしょう？\nコレが、わたしたちのパーティの攻撃射程距離よ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("この中に入った敵は、全部自動的に攻撃するわ。\nと言っても、ずっと弾幕撃ちっぱなしってのはできないから、一定間隔空くけどね。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(4.07f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("いちいち狙ったりしなくていいのはラクでいいな。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.53f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("横着ね…。\nあ、そうそう。一度射程内に入った敵に対して弾を発射したら必ずヒットするわ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.87f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("たとえ射程外にすばやく移動してもね。\nこれはわたしたちに関しても同じよ。一度弾を撃たれたら、逃げることはできないわ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.87f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("ふーん。\nで、弾が当たるとどうなるんだ？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.33f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("当然、ダメージを受けるわね。\nダメージを受けると、頭上のヒットポイント（HP）ゲージが減っていくわ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.27f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("これがゼロになると…。\nまあ、ご想像の通りの結果になるわ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.93f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("なるほどな。\nとにかく、やられる前にやっちまえばいいわけだ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("ずいぶん結論が飛躍するのね…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1f));

        MoveToTop(rumia);
        PrintSubtitleWithSpeed("いきなり人を攻撃しておいて、なにをごちゃごちゃ話しているのだ！もう許さないのだ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.67f));

        yield return StartCoroutine(Wait(0.5f));

        // 暗転。
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0000_01");
        // Clean is the last statement, so it runs only when the coroutine reaches the end of the
        // script.
        Clean();
    }
}
