/*
 * Plays the longest cutscene here, twelve alternating lines between Marisa and Alice, then grants
 * Alice three buffs. The scene fades in, slides both casts from opposite off-screen sides to the
 * middle, and opens the window. It then runs each line with MoveToTop, PrintSubtitleWithSpeed and
 * an awaited WaitSubtitle. Rewards follow the same sound, message, wait, buff pattern as the other
 * scripts, and the scene ends with the fade-out and Clean.
 */
using System.Collections;

public class EventPlot_0106_08 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0106_08");
        yield return StartCoroutine(FadeIn());

        EventCast marisa = CreateCast(CharType.Marisa);
        EventCast alice = CreateCast(CharType.Alice);
        marisa.SetPosition(EventCast.Alignment.Outside_Left);
        alice.SetPosition(EventCast.Alignment.Outside_Right);
        marisa.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        alice.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        // Both MoveTo calls run at once, and this wait matches their 1.0f duration.
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("なあ、アリス。", 0.0666666675f);
        // The WaitSubtitle argument changes per line. Very short lines, such as Marisa's one-word
        // question, get values as low as 0.13f, and the longest lines get up to 3.4f. The print
        // speed stays fixed at 0.0666666675f throughout.
        yield return StartCoroutine(WaitSubtitle(0.47f));

        MoveToTop(alice);
        PrintSubtitleWithSpeed("なによ。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(0.27f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("結局、私たちはなんでこんなところまで来るハメになったんだぜ？", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(2.0f));

        MoveToTop(alice);
        PrintSubtitleWithSpeed("さあ…完全に成り行きとしかいいようがないわね。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.53f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("やれやれ、結局異変ってわけでもなさそうだし、骨折り損だったなあ。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(2.13f));

        MoveToTop(alice);
        PrintSubtitleWithSpeed("あら、そうともいえないんじゃないかしら。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.33f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("ん？", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(0.13f));

        MoveToTop(alice);
        PrintSubtitleWithSpeed("少なくとも私は絵本を手に入れたし、このあとに始まるであろう宴会にも参加できるだろうし、それに…。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(3.2f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("それに？", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(0.27f));

        MoveToTop(alice);
        PrintSubtitleWithSpeed("…ううん、なんでもないわ。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(0.87f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("ふ〜ん、変なやつだぜ。\nま、ものは考えようか。花見がてらに宴会に来たと思えば、腹をたてる程でもないか。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(3.4f));

        MoveToTop(alice);
        PrintSubtitleWithSpeed("そうね…。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(0.33f));

        // Each of the three buffs is applied only after its message's WaitSubtitle(0f) returns, so
        // every announcement precedes its effect. Attack and intellect receive 80f as their first
        // amount.
        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("アリスの攻撃力が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        AddBuff(CharType.Alice, BuffEffect.Type.AttackBonus, 80f, 30f);
        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("アリスの知力が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        AddBuff(CharType.Alice, BuffEffect.Type.IntellectBonus, 80f, 30f);
        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("アリスの移動速度が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        // Speed receives 5f rather than 80f, while all three buffs share the same 30f last
        // argument.
        AddBuff(CharType.Alice, BuffEffect.Type.SpeedBonus, 5f, 30f);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0106_08");
        Clean();
    }
}
