/*
 * Plays a five-line exchange between Remilia and Ran, then raises Remilia's intellect. Remilia
 * enters from the left and Ran from the right. The buff step uses the same order as the other
 * scenes: good sound, system message, awaited WaitSubtitle(), then AddBuff, and then the pause,
 * fade out and Clean.
 */
using System;
using System.Collections;
using UnityEngine;


public class EventPlot_0104_05 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0104_05");
        yield return StartCoroutine(FadeIn());

        var remilia = CreateCast(CharType.Remilia);
        var ran = CreateCast(CharType.Ran);

        remilia.SetPosition(EventCast.Alignment.Outside_Left);
        ran.SetPosition(EventCast.Alignment.Outside_Right);

        remilia.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
        ran.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(remilia);
        PrintSubtitleWithSpeed("そこの九尾の貴方。\n貴方は、今回の件どこまで聞かされてるのかしら？");
        yield return StartCoroutine(WaitSubtitle(2.2f));

        MoveToTop(ran);
        PrintSubtitleWithSpeed("さぁ…？実は私も詳しいことはさっぱり。\n紫様は、人が慌てふためくのを見て楽しむ悪い癖がございますから。");
        yield return StartCoroutine(WaitSubtitle(3.4f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("確かにね。\nま、今回の件については私が片付けておくから、適当にやってれば大丈夫よ。");
        yield return StartCoroutine(WaitSubtitle(2.73f));

        MoveToTop(ran);
        PrintSubtitleWithSpeed("それはいったいどういう…？\nあなたは一体…？");
        yield return StartCoroutine(WaitSubtitle(1.47f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("フフフ…。");
        yield return StartCoroutine(WaitSubtitle(0.33f));

        // The buff is applied only after the message wait returns, so the announcement comes
        // before the change.
        PlaySE(EventSE.Good);
        SystemMessage("レミリアの知力が上昇した！");
        yield return StartCoroutine(WaitSubtitle());
        // Passes 50 and 30, the smaller pair also used for intellect in EventPlot_0104_07, rather
        // than the 150 and 125 of the larger buffs.
        AddBuff(CharType.Remilia, BuffEffect.Type.IntellectBonus, 50, 30);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0104_05");
        Clean();

        yield break;
    }
}
