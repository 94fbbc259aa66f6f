/*
 * Mirrors EventPlot_0104_02 with the roles swapped. The same two casts enter, Tyen opens the
 * exchange, and the five buffs go to Tyen instead of Ran. The sound, message, wait and AddBuff
 * order is the same, with 150 for the three stats, 5 for range and speed, and 125 throughout.
 */
using System;
using System.Collections;
using UnityEngine;


public class EventPlot_0104_03 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0104_03");
        yield return StartCoroutine(FadeIn());

        var ran = CreateCast(CharType.Ran);
        var tyen = CreateCast(CharType.Tyen);

        ran.SetPosition(EventCast.Alignment.Outside_Left);
        tyen.SetPosition(EventCast.Alignment.Outside_Right);

        ran.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        tyen.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        // Here Tyen speaks first, so Tyen is brought to the top before the first line.
        MoveToTop(tyen);
        PrintSubtitleWithSpeed("あ、藍様！大丈夫ですか！");
        yield return StartCoroutine(WaitSubtitle(0.8f));

        MoveToTop(ran);
        PrintSubtitleWithSpeed("く…橙…。");
        yield return StartCoroutine(WaitSubtitle(0.33f));

        MoveToTop(tyen);
        PrintSubtitleWithSpeed("よくも藍様を！\n許さないぞ！");
        yield return StartCoroutine(WaitSubtitle(0.93f));

        PlaySE(EventSE.Good);
        SystemMessage("橙の攻撃力が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Tyen, BuffEffect.Type.AttackBonus, 150, 125);

        PlaySE(EventSE.Good);
        SystemMessage("橙の防御力が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Tyen, BuffEffect.Type.DefenseBonus, 150, 125);

        PlaySE(EventSE.Good);
        SystemMessage("橙の知力が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Tyen, BuffEffect.Type.IntellectBonus, 150, 125);

        // Range and speed use 5 rather than 150, the same split as in EventPlot_0104_02.
        PlaySE(EventSE.Good);
        SystemMessage("橙の射程が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Tyen, BuffEffect.Type.RangeBonus, 5, 125);

        PlaySE(EventSE.Good);
        SystemMessage("橙の移動速度が大幅に上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Tyen, BuffEffect.Type.SpeedBonus, 5, 125);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0104_03");
        Clean();

        yield break;
    }
}
