/*
 * Plays a short cutscene between Reimu and Yukari, then gives Reimu an attack buff. The scene
 * fades in, slides both casts from opposite off-screen edges to the middle, opens the window, and
 * alternates five subtitle lines. Each step is awaited as a nested coroutine, so the steps run
 * strictly in order and Clean runs only after the fade-out.
 */
using System.Collections;

public class EventPlot_0106_02 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0106_02");
        yield return StartCoroutine(FadeIn());

        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast yukari = CreateCast(CharType.Yukari);
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        yukari.SetPosition(EventCast.Alignment.Outside_Right);
        // Neither MoveTo is awaited, so both casts slide at the same time. The Wait(1.0f) after
        // them matches their 1.0f duration, so the window opens only once they have arrived.
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        yukari.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("さあ、洗いざらい白状しなさい！", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("何を言っているのかしら。\nまだ終わったわけじゃないわよ？\nあなた、この遊びのルール忘れたの？", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(3.07f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("どっちみち私の勝ちに決まってるわ。\nだったら手続きを省いたほうが、お互いのためよ。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(2.73f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("だ～め。\nルールはルール。どんなものにもルールがあるのよ。それを曲げたら幻想郷は成り立たなくなるわ。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(3.33f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("まったく、めんどうね。\nはいはい、最後までやればいいんでしょ？最後まで。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(2.4f));

        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("博麗霊夢の攻撃力が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        // The buff is applied only after the message's WaitSubtitle(0f) returns, so the
        // announcement comes before its effect.
        AddBuff(CharType.Reimu, BuffEffect.Type.AttackBonus, 100f, 125f);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0106_02");
        Clean();
    }
}
