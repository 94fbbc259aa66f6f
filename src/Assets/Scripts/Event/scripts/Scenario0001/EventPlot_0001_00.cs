/*
 * Plays a scene with four casts, Reimu and Marisa on the left and Cirno and Daiyousei on the
 * right, then grants spell power before fading out. The subtitle lines run in the usual raise,
 * print and wait order; the grant follows the last line and comes before the 0.5f pause, FadeOut
 * and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0001_00 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0001_00");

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
        MoveToTop(cirno);
        PrintSubtitleWithSpeed("あんたたち、話が長いのよ！\nいいからとっととかかってきなさい！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.07f));

        MoveToTop(daiyousei);
        PrintSubtitleWithSpeed("チ、チルノちゃん…やめようよ…。\n勝てっこないって…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.8f));

        MoveToTop(cirno);
        PrintSubtitleWithSpeed("あたいに任しておけば大丈夫だって、大ちゃん！\nほら、いくわよ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(2.07f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("やれやれ、相変わらずだぜ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.87f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("それじゃ行きましょうか。\nスペルカードは私の「夢想封印」でも魔理沙の「マスタースパーク」でも自由に使ってオッケーよ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.87f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("まあ、せっかくだから練習もかねて「マスタースパーク」をチルノたちに当ててみて。\nダメージを与えられるはずよ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.6f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("いまのところ「夢想封印」はそこまで役に立たないしね。スペルカードの効果とかは、もう少しあとで確認できるようになるわ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(3.87f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("よし、行くぜ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.47f));

        // パワーゲージ12上昇。
        PlaySE(EventSE.Good);
        SystemMessage("パワーゲージが12上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        AddSpecaPower(0, 12f);

        yield return StartCoroutine(Wait(0.5f));

        // 暗転。
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0001_00");
        Clean();
    }
}
