/*
 * Plays a short exchange between Ran and Tyen, then buffs only Ran. Five blocks run one after
 * another, each with a good sound, a system message, a wait, and then AddBuff. Attack, defense and
 * intellect use 150. Range and speed use 5. All five pass 125 as the second number.
 */
using System;
using System.Collections;
using UnityEngine;


public class EventPlot_0104_02 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0104_02");
        yield return StartCoroutine(FadeIn());

        var ran = CreateCast(CharType.Ran);
        var tyen = CreateCast(CharType.Tyen);

        ran.SetPosition(EventCast.Alignment.Outside_Left);
        tyen.SetPosition(EventCast.Alignment.Outside_Right);

        ran.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        tyen.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(ran);
        PrintSubtitleWithSpeed("あ、橙！大丈夫か！");
        yield return StartCoroutine(WaitSubtitle(0.6f));

        MoveToTop(tyen);
        PrintSubtitleWithSpeed("ら…藍様…。");
        yield return StartCoroutine(WaitSubtitle(0.4f));

        MoveToTop(ran);
        PrintSubtitleWithSpeed("よくも橙を！\n覚悟！");
        yield return StartCoroutine(WaitSubtitle(0.67f));

        // Each block waits on WaitSubtitle() before calling AddBuff, so the buffs apply one at a
        // time, each after its own message.
        PlaySE(EventSE.Good);
        SystemMessage("八雲藍の攻撃力が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Ran, BuffEffect.Type.AttackBonus, 150, 125);

        PlaySE(EventSE.Good);
        SystemMessage("八雲藍の防御力が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Ran, BuffEffect.Type.DefenseBonus, 150, 125);

        PlaySE(EventSE.Good);
        SystemMessage("八雲藍の知力が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Ran, BuffEffect.Type.IntellectBonus, 150, 125);

        PlaySE(EventSE.Good);
        SystemMessage("八雲藍の射程が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        // Range and speed take 5 instead of the 150 used for the stat buffs above, while keeping
        // the same second argument of 125.
        AddBuff(CharType.Ran, BuffEffect.Type.RangeBonus, 5, 125);

        PlaySE(EventSE.Good);
        SystemMessage("八雲藍の移動速度が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Ran, BuffEffect.Type.SpeedBonus, 5, 125);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0104_02");
        Clean();

        yield break;
    }
}
