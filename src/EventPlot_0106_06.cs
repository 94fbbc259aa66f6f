/*
 * Plays a cutscene between Reimu and Remilia, then raises the allies' power gauge. The scene fades
 * in, slides both casts to the middle together, and opens the window. It alternates six subtitle
 * lines, bringing each speaker's cast to the top first. Each step is awaited before the next,
 * ending with the fade-out and Clean.
 */
using System.Collections;

public class EventPlot_0106_06 : EventPlot
{
    protected override IEnumerator PlaySub()
    {
        print("begin EventPlot_0106_06");
        yield return StartCoroutine(FadeIn());

        EventCast reimu = CreateCast(CharType.Reimu);
        EventCast remilia = CreateCast(CharType.Remilia);
        reimu.SetPosition(EventCast.Alignment.Outside_Left);
        remilia.SetPosition(EventCast.Alignment.Outside_Right);
        reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
        remilia.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
        // The wait equals the 1.0f MoveTo duration, so the window opens after both casts arrive.
        yield return StartCoroutine(Wait(1.0f));

        yield return StartCoroutine(AutoOpenWindow(0.5f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("さあ、レミリア。\n何か言うことはある？", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.27f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("フフフ…\n特にないわよ？", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(0.8f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("吸血鬼ともあろうものが、ずいぶん手の込んだ真似してくれるじゃないの。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(2.27f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("感謝しなさい？\nこの私がじきじきに、貴方の願いをかなえてあげたのだから。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(2.4f));

        MoveToTop(reimu);
        PrintSubtitleWithSpeed("私の願い？\nいったいどういうことよ。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.2f));

        MoveToTop(remilia);
        PrintSubtitleWithSpeed("この先は、全部終わった後、紫から聞くといいわ。\nフフフ…。", 0.0666666675f);
        yield return StartCoroutine(WaitSubtitle(1.93f));

        PlaySE(EventPlot.EventSE.Good);
        SystemMessage("味方のパワーゲージが6上昇した！");
        yield return StartCoroutine(WaitSubtitle(0f));
        // AddSpecaPower receives 6f, the same amount the preceding message shows, so the two need
        // to change together. The call runs only after the message's wait returns.
        AddSpecaPower(0, 6f);

        yield return StartCoroutine(Wait(0.5f));

        yield return StartCoroutine(FadeOut());
        print("end EventPlot_0106_06");
        Clean();
    }
}
