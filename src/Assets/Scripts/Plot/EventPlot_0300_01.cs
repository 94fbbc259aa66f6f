/*
 * Plays a two-speaker exchange and then grants Reimu a SpeedBonus buff. The casts enter from
 * opposite outside alignments to Mid_Left and Mid_Right and alternate lines. A sound and system
 * message are shown and waited on before AddBuff. The buff is not checked against SaveData, so
 * replaying the scene adds it again.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0300_01 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0300_01");

        yield return StartCoroutine(FadeIn());

        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast ayaya = CreateCast(CharType.Ayaya);
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        ayaya.SetPosition(EventCast.Alignment.Outside_Right);
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        ayaya.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // The visiting cast speaks first here; MoveToTop switches to each speaker before their
        // line.
        MoveToTop(ayaya);
        PrintSubtitleWithSpeed("なるほど！\nいやー、話を聞くのと実際に体験してみるのは大違いですね！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.17f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("満足した？\nならもう帰ってもらえるかしら？", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.73f));

        MoveToTop(ayaya);
        PrintSubtitleWithSpeed("何を言ってるんですか！\nまだ始まったばかりですよ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.87f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("はいはい…。\nとりあえずこの一戦までは付き合ってあげるわよ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.03f));

        PlaySE(EventSE.Good);
        SystemMessage("博麗霊夢の移動速度が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0.0f));
        // Uses the same buff type and first value as the SpeedBonus in the Marisa scene, but a
        // different second value.
        AddBuff(CharType.Reimu, BuffEffect.Type.SpeedBonus, 3.0f, 20.0f);

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0300_01");
        Clean();
    }

}
