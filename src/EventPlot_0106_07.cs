/*
 * Plays a cutscene between Frandre and Yukari, then grants Frandre attack and movement-speed
 * buffs. The scene fades in and slides both casts from off-screen edges to the middle. It opens
 * the window and alternates five subtitle lines, starting with Yukari, with MoveToTop called on
 * each speaker first. Every step is awaited in order before the fade-out and Clean.
 */
using System.Collections;

public class EventPlot_0106_07 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0106_07");
        yield return StartCoroutine(FadeIn());

        EventCast frandre = CreateCast(CharType.Frandre);
        EventCast yukari = CreateCast(CharType.Yukari);
        frandre.SetPosition(EventCast.Alignment.Outside_Left);
        yukari.SetPosition(EventCast.Alignment.Outside_Right);
        frandre.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        yukari.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // Yukari speaks first, so she is raised before the first line even though Frandre's cast
        // was created first.
        MoveToTop(yukari);
        PrintSubtitleWithSpeed("こんにちは、吸血鬼の妹さん。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(0.93f));

        MoveToTop(frandre);
        PrintSubtitleWithSpeed("あはははは。\nこんにちは。あなた強そうねえ！", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.47f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("どうかしらね。\n私も年だから、あなたみたいな若い子の元気さにはちょっとついていけないかもね。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(3.07f));

        MoveToTop(frandre);
        PrintSubtitleWithSpeed("あはははは！\n隠したってダメよ！私にはわかるんだから！\nさあ、一緒に遊びましょう？きっと楽しいわ！", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(3.27f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("しょうがないわねえ…。\n子守をするのは、藍の時以来かしら…ふふ…。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(2.2f));

        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("フランドールの攻撃力が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        // The attack buff uses 50f for both amounts, and it is applied only after its message's
        // WaitSubtitle(0f) returns.
        AddBuff(CharType.Frandre, BuffEffect.Type.AttackBonus, 50f, 50f);
        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("フランドールの移動速度が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        // The speed buff takes 3f as its first amount but keeps the same 50f last argument as the
        // attack buff.
        AddBuff(CharType.Frandre, BuffEffect.Type.SpeedBonus, 3f, 50f);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0106_07");
        Clean();
    }
}
