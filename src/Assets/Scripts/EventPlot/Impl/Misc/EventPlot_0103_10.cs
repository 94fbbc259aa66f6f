/*
 * Plays a two-character dialogue scene as a coroutine. The screen fades in, and both casts start
 * off the left edge and slide in together. Three timed lines alternate between the two speakers.
 * Both casts then slide back out to the left before the fade out and the Clean call.
 */
using System.Collections;
using UnityEngine;


public class EventPlot_0103_10 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0103_10");
        yield return StartCoroutine(FadeIn());

        var reimu = CreateCast(CharType.Reimu);
        var remilia = CreateCast(CharType.Remilia);

        // Both casts start at the same off-screen spot, and their different MoveTo targets then
        // split them apart.
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Left);

        // MoveTo is not yielded on, so both entrances run at once. Wait(1) uses the same value of
        // 1, giving them time to play before the window opens.
        reimu.MoveTo(EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(1));

        yield return StartCoroutine(AutoOpenWindow(0.5f));
        
        MoveToTop(reimu);
        PrintSubtitleWithSpeed("やっぱりあれは楽団の三姉妹。\nなにしてるのかしら…。");
        yield return StartCoroutine(WaitSubtitle(1.73f));
        
        MoveToTop(remilia);
        PrintSubtitleWithSpeed("なにか話しながらくるわねぇ。");
        yield return StartCoroutine(WaitSubtitle(0.93f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("よし、ちょっとそのへんに隠れましょう。\nあいつら、なにか知ってるかもしれないし。");
        yield return StartCoroutine(WaitSubtitle(2.67f));

        // The exit tweens take 0.5, and the Wait(0.5f) below gives them that long before FadeOut
        // begins.
        reimu.MoveTo(EventCast.Alignment.Outside_Left, 0.5f, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Outside_Left, 0.5f, iTween.EaseType.easeOutBack);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());

        print("end EventPlot_0103_10");
        Clean();

        yield break;
    }
}
