/*
 * Plays a two-character scene and then buffs both characters. Ran enters from the left and Tyen
 * from the right. After two timed lines, six blocks each play a good sound, show a system message
 * and wait, then apply one buff. Ran gets three buffs and Tyen gets three.
 */
using System;
using System.Collections;
using UnityEngine;


public class EventPlot_0104_01 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0104_01");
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
        PrintSubtitleWithSpeed("さあ、行きますよ、橙。\n紫様に授かりしこの力で…！");
        yield return StartCoroutine(WaitSubtitle(1.67f));

        MoveToTop(tyen);
        PrintSubtitleWithSpeed("はい、藍様！");
        yield return StartCoroutine(WaitSubtitle(0.4f));

        // In every block AddBuff comes after the awaited WaitSubtitle(). Each buff therefore
        // applies only once its own message has finished.
        PlaySE(EventSE.Good);
        SystemMessage("八雲藍の攻撃力が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        // All six buffs in this scene pass 150 and 125. The message text is separate from these
        // arguments, so changing a value does not change what the message says.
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
        SystemMessage("橙の攻撃力が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        // Tyen's three blocks repeat Ran's attack, defense and intellect types in the same order.
        AddBuff(CharType.Tyen, BuffEffect.Type.AttackBonus, 150, 125);

        PlaySE(EventSE.Good);
        SystemMessage("橙の防御力が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Tyen, BuffEffect.Type.DefenseBonus, 150, 125);

        PlaySE(EventSE.Good);
        SystemMessage("橙の知力が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Tyen, BuffEffect.Type.IntellectBonus, 150, 125);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0104_01");
        Clean();

        yield break;
    }
}
