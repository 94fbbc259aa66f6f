/*
 * Plays a six-line back-and-forth between Meirin and Tyen, then gives Meirin two buffs. Meirin
 * enters from the left and Tyen from the right. Each buff follows the same steps: good sound,
 * system message, awaited WaitSubtitle(), then AddBuff. Fade out and Clean come last.
 */
using System;
using System.Collections;
using UnityEngine;


public class EventPlot_0104_06 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0104_06");
        yield return StartCoroutine(FadeIn());

        var meirin = CreateCast(CharType.Meirin);
        var tyen = CreateCast(CharType.Tyen);

        meirin.SetPosition(EventCast.Alignment.Outside_Left);
        tyen.SetPosition(EventCast.Alignment.Outside_Right);

        meirin.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        tyen.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        // The speakers strictly alternate, and MoveToTop is called before every line so the
        // current speaker is drawn in front.
        MoveToTop(meirin);
        PrintSubtitleWithSpeed("あ、この間の猫だ！");
        yield return StartCoroutine(WaitSubtitle(0.6f));

        MoveToTop(tyen);
        PrintSubtitleWithSpeed("だから猫じゃないです！\n藍様の式です！");
        yield return StartCoroutine(WaitSubtitle(1.27f));

        MoveToTop(meirin);
        PrintSubtitleWithSpeed("いや～、やっぱり可愛いな～。\n私、猫派なんですよ！");
        yield return StartCoroutine(WaitSubtitle(1.67f));

        MoveToTop(tyen);
        PrintSubtitleWithSpeed("何の話ですか！\n知りませんよ、そんなこと！");
        yield return StartCoroutine(WaitSubtitle(1.4f));

        MoveToTop(meirin);
        PrintSubtitleWithSpeed("いや～、飼いたいな～、猫…。");
        yield return StartCoroutine(WaitSubtitle(0.93f));

        MoveToTop(tyen);
        PrintSubtitleWithSpeed("藍様たすけてー！");
        yield return StartCoroutine(WaitSubtitle(0.53f));

        // Attack is applied first, once its message wait returns, and speed follows in its own
        // block.
        PlaySE(EventSE.Good);
        SystemMessage("紅美鈴の攻撃力が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Meirin, BuffEffect.Type.AttackBonus, 50, 30);

        PlaySE(EventSE.Good);
        SystemMessage("紅美鈴の移動速度が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        // Speed takes 3, while attack above takes 50. Both use 30 as the second argument.
        AddBuff(CharType.Meirin, BuffEffect.Type.SpeedBonus, 3, 30);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0104_06");
        Clean();

        yield break;
    }
}
