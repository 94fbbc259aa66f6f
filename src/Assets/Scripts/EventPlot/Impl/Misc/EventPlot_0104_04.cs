/*
 * Plays a five-line exchange between Reimu and Remilia that ends in a penalty. After the dialogue,
 * a bad sound and a system message come first. Then AddBuff gives Reimu a negative range value,
 * followed by the usual pause, fade out and Clean.
 */
using System;
using System.Collections;
using UnityEngine;


public class EventPlot_0104_04 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0104_04");
        yield return StartCoroutine(FadeIn());

        var reimu = CreateCast(CharType.Reimu);
        var remilia = CreateCast(CharType.Remilia);

        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Right);

        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("なんだか私、だんだん悪者みたいな扱いになってきてる気がするんだけど…。");
        yield return StartCoroutine(WaitSubtitle(2.33f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("正義の味方っていうのは、えてして他人の家に土足で入り込む必要があるものなのよ。");
        yield return StartCoroutine(WaitSubtitle(2.6f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("私、いつから正義の味方になったのかしら。");
        yield return StartCoroutine(WaitSubtitle(1.33f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("レッテルっていうのは、本人の意志とは関係のないところで貼られるものよ。\nあきらめなさい。");
        yield return StartCoroutine(WaitSubtitle(2.93f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("あー、やだやだ…。");
        yield return StartCoroutine(WaitSubtitle(0.6f));

        // EventSE.Bad is used instead of Good, matching the negative amount passed below.
        PlaySE(EventSE.Bad);
        SystemMessage("博麗霊夢の射程が低下した！");
        yield return StartCoroutine(WaitSubtitle());
        // The amount is negative, -3, so the same RangeBonus type lowers range here. The second
        // argument is 30, not the 125 used by the stronger buffs in EventPlot_0104_01 to 0104_03.
        AddBuff(CharType.Reimu, BuffEffect.Type.RangeBonus, -3, 30);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0104_04");
        Clean();

        yield break;
    }
}
