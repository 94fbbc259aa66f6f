/*
 * Plays a two-speaker exchange, then grants a buff. Both casts start at Outside_Left and move to
 * Mid_Left and Mid_Right, and their lines alternate. After a sound and system message, AddBuff
 * gives Reimu an AttackBonus. Unlike the unlock scenes, the buff has no SaveData check, so it is
 * added every time the scene plays.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0300_00 : EventPlot {

    protected override IEnumerator PlaySub() {
        print("begin EventPlot_0300_00");

        yield return StartCoroutine(FadeIn());

        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast yukari = CreateCast(CharType.Yukari);
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        // Both casts start at Outside_Left, so yukari crosses the stage to reach Mid_Right.
        yukari.SetPosition(EventCast.Alignment.Outside_Left);
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        yukari.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("結局なし崩し的にこうなるのね…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.53f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("まあまあ。\n動いて発散すれば、二日酔いなんて一発で醒めるわよ♪", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.07f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("寝てたってそのうち醒めるじゃない。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.57f));

        MoveToTop(yukari);
        PrintSubtitleWithSpeed("若いんだから、あまりそういう年寄りくさいことを言わないでちょうだい。\n悲しくなるわ～。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.47f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("やれやれ…。\nとっとと終わらせますか…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.7f));

        // The sound and message come before the buff, and AddBuff runs only after the message wait
        // returns.
        PlaySE(EventSE.Good);
        SystemMessage("博麗霊夢の攻撃力が上昇した！");
        yield return StartCoroutine(WaitSubtitle(0.0f));
        // The two numeric arguments are passed straight to AddBuff; their handling is inside
        // AddBuff. These values differ from those in the other buff scenes.
        AddBuff(CharType.Reimu, BuffEffect.Type.AttackBonus, 30.0f, 50.0f);

        yield return StartCoroutine(Wait(0.5f));
        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0300_00");
        Clean();
    }

}
