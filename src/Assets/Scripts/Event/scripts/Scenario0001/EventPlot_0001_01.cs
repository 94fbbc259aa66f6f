/*
 * Plays a short scene with the same four casts and placement as EventPlot_0001_00: four subtitle
 * lines, then FadeOut and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0001_01 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0001_01");

        // 暗転解除。
        yield return StartCoroutine(FadeIn());

        // キャスト生成。
        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast marisa = CreateCast(CharType.Marisa);
        EventCast cirno = CreateCast(CharType.Cirno);
        EventCast daiyousei = CreateCast(CharType.Daiyousei);

        // 初期配置。
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        marisa.SetPosition(EventCast.Alignment.Outside_Left);
        cirno.SetPosition(EventCast.Alignment.Outside_Right);
        daiyousei.SetPosition(EventCast.Alignment.Outside_Right);

        // 配置。
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
        marisa.MoveTo(EventCast.Alignment.Left, 1f, iTween.EaseType.easeOutBack);
        cirno.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
        daiyousei.MoveTo(EventCast.Alignment.Right, 1f, iTween.EaseType.easeOutBack);
        yield return StartCoroutine(Wait(1f));

        // ウインドウ展開。
        yield return StartCoroutine(AutoOpenWindow(0.5f));

        // 字幕。
        MoveToTop(cirno);
        // At 0.2f this is the shortest WaitSubtitle argument in the plot, paired with the shortest
        // line.
        PrintSubtitleWithSpeed("わー。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.2f));

        MoveToTop(daiyousei);
        PrintSubtitleWithSpeed("だ、だから言ったのに…。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.8f));

        MoveToTop(marisa);
        PrintSubtitleWithSpeed("さすが私だぜ！完璧だな！", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(0.8f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("お見事。\nそんな感じでどんどん行くわよ。", 0.06666667f);
        yield return StartCoroutine(WaitSubtitle(1.33f));

        // 暗転。
        yield return StartCoroutine(FadeOut());

        // The FadeOut above follows the last subtitle wait directly, without the Wait(0.5f) pause
        // the other plots use.
        print("end EventPlot_0001_01");
        Clean();
    }
}
