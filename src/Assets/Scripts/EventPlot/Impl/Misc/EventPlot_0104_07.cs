/*
 * Plays a six-line exchange between Reimu and Ran, then raises Reimu's intellect. Reimu enters
 * from the left and Ran from the right. The buff comes after a good sound, a system message and an
 * awaited WaitSubtitle(). The pause, fade out and Clean follow.
 */
using System;
using System.Collections;
using UnityEngine;


public class EventPlot_0104_07 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0104_07");
        yield return StartCoroutine(FadeIn());

        var reimu = CreateCast(CharType.Reimu);
        var ran = CreateCast(CharType.Ran);

        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        ran.SetPosition(EventCast.Alignment.Outside_Right);

        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        ran.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("さあ、吐きなさい、藍。\n紫と幽々子は何を企んでるの？");
        yield return StartCoroutine(WaitSubtitle(1.73f));

        MoveToTop(ran);
        PrintSubtitleWithSpeed("私は紫様の式です。\n紫様のされることに、口を挟んだりはいたしません。\nなさることを口外したりもしません。");
        yield return StartCoroutine(WaitSubtitle(3.47f));

        // Ran speaks two lines in a row here. MoveToTop is called again even though Ran was
        // already brought forward for the previous line.
        MoveToTop(ran);
        PrintSubtitleWithSpeed("それに…実は私と橙は、ここであなた方と一戦交えて、そのあとはあなた方と行動を共にするよう、おおせつかっているのです。");
        yield return StartCoroutine(WaitSubtitle(3.93f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("しらばっくれる…ってわけでもないでしょうね。\nあんたや紫の性格考えれば。");
        yield return StartCoroutine(WaitSubtitle(2.4f));

        MoveToTop(ran);
        PrintSubtitleWithSpeed("ご賢察、恐れ入ります。");
        yield return StartCoroutine(WaitSubtitle(0.73f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("まったく…最後まで行かなきゃなんにもわからない、っていうのもいい加減疲れるわ…。");
        yield return StartCoroutine(WaitSubtitle(2.67f));

        // The message and its wait come before AddBuff, so the intellect gain of 50 with 30
        // applies only after the announcement finishes.
        PlaySE(EventSE.Good);
        SystemMessage("博麗霊夢の知力が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        AddBuff(CharType.Reimu, BuffEffect.Type.IntellectBonus, 50, 30);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0104_07");
        Clean();

        yield break;
    }
}
