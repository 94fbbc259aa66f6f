/*
 * Plays a two-speaker exchange and then grants Marisa a SpeedBonus. The casts enter from opposite
 * outside alignments to Mid_Left and Mid_Right and alternate four lines. A sound and system
 * message precede AddBuff, which runs without a SaveData check and so applies on each playthrough.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0300_03 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0300_03");

        yield return StartCoroutine(FadeIn());

        EventCast marisa = CreateCast(CharType.Marisa);
        EventCast ayaya = CreateCast(CharType.Ayaya);
        marisa.SetPosition(EventCast.Alignment.Outside_Left);
        ayaya.SetPosition(EventCast.Alignment.Outside_Right);
        marisa.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        ayaya.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // MoveToTop before each line keeps the current speaker on top as the two alternate.
        MoveToTop(ayaya);
        PrintSubtitleWithSpeed("うぐぐぐぐ…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.23f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("へへ～。\n幻想郷最速じゃなかったのか？止まって見えるぜ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.97f));

        MoveToTop(ayaya);
        PrintSubtitleWithSpeed("ノーカン！ノーカンですよ！いまのは！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.6f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("いいぜ？いくらでもかかってきな！\nスピードなら誰にも負けないぜ！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.1f));

        PlaySE(EventSE.Good);
        SystemMessage("霧雨魔理沙の移動速度が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0.0f));
        // The target is CharType.Marisa, matching the cast who speaks last; the same buff type is
        // used with a different second value than in the Reimu speed scene.
        AddBuff(CharType.Marisa, BuffEffect.Type.SpeedBonus, 3.0f, 30.0f);

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0300_03");
        Clean();
    }

}
