/*
 * Plays a cutscene between CharType.Tyen and Yukari, then grants Tyen five stat buffs one by one.
 * The scene fades in, slides both casts from opposite off-screen edges to the middle, and opens
 * the window. It alternates six subtitle lines, calling MoveToTop with the speaker's cast before
 * each one. Every step is awaited in sequence, and Clean runs after the final fade-out.
 */
using System.Collections;

public class EventPlot_0106_05 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0106_05");
        yield return StartCoroutine(FadeIn());

        EventCast tyen = CreateCast(CharType.Tyen);
        EventCast yukari = CreateCast(CharType.Yukari);
        tyen.SetPosition(EventCast.Alignment.Outside_Left);
        yukari.SetPosition(EventCast.Alignment.Outside_Right);
        tyen.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        yukari.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        // This one-second wait matches the 1.0f MoveTo duration, so dialogue starts after both
        // casts stop.
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(tyen);
        PrintSubtitleWithSpeed("紫様～！", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(0.27f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("あら、橙。\nお疲れ様、よく頑張ってくれたわね。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.53f));

        MoveToTop(tyen);
        PrintSubtitleWithSpeed("本当ですか！\nありがとうございます！", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.2f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("ええ。\nあなたの働きのお陰で、こうしてみんな集まれたわ。八雲の名に恥じない、立派な式っぷりだったわよ。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(3.4f));

        MoveToTop(tyen);
        PrintSubtitleWithSpeed("紫様…\n橙は…橙は…これからも、紫様と藍様のためにがんばります！", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(2.13f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("ふふ…\nありがとう、橙。\nこれからもよろしくね。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.6f));

        // Each of the five rewards follows the same pattern: play the Good sound, show a message,
        // await WaitSubtitle(0f), then call AddBuff for the matching type. This way each
        // announcement is seen before its buff is applied.
        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("橙の攻撃力が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        AddBuff(CharType.Tyen, BuffEffect.Type.AttackBonus, 30f, 30f);
        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("橙の防御力が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        AddBuff(CharType.Tyen, BuffEffect.Type.DefenseBonus, 30f, 30f);
        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("橙の知力が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        AddBuff(CharType.Tyen, BuffEffect.Type.IntellectBonus, 30f, 30f);
        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("橙の射程が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        // Range and speed receive 3f as their first amount, while attack, defense and intellect
        // receive 30f. The last argument is 30f for all five.
        AddBuff(CharType.Tyen, BuffEffect.Type.RangeBonus, 3f, 30f);
        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("橙の移動速度が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        AddBuff(CharType.Tyen, BuffEffect.Type.SpeedBonus, 3f, 30f);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0106_05");
        Clean();
    }
}
