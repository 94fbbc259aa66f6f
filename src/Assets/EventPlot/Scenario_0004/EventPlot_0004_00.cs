/// <summary>
/// Two-cast scene with CharType.Reimu and CharType.Marisa that, instead of a buff, ends by raising
/// a power gauge by 3 through AddSpecaPower before fading out.
/// </summary>
public class EventPlot_0004_00 : EventPlot {
	protected override System.Collections.IEnumerator PlaySub()
	{
		print("begin EventPlot_0004_00");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast marisa = CreateCast(CharType.Marisa);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		marisa.SetPosition(EventCast.Alignment.Outside_Right);
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		marisa.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(marisa);
		PrintSubtitleWithSpeed("さすがに今までとは違って、一筋縄ではいかなさそうだな。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.80f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("逆に考えれば、調整にはうってつけってことよ。\nやる気出てきたわ。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(2.13f));
		PlaySE(EventSE.Good);
		// The message text states the gain of 3 on its own, so it has to change together with the
		// AddSpecaPower amount below.
		SystemMessage("味方のパワーゲージが3上昇した！");
		yield return StartCoroutine(WaitSubtitle());
		// This runs only after the message's WaitSubtitle returns, in the same order as the buff
		// scenes.
		AddSpecaPower(0, 3f);
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0004_00");
		Clean();
	}
}
