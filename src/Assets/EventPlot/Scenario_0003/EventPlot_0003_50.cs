/// <summary>
/// Same single-cast layout as EventPlot_0003_02, with CharType.Patchouli sliding from the right
/// edge to center and speaking one line; only the subtitle text and its 1.4 wait differ.
/// </summary>
public class EventPlot_0003_50 : EventPlot {
	protected override System.Collections.IEnumerator PlaySub()
	{
		print("begin EventPlot_0003_50");
		yield return StartCoroutine(FadeIn());
		EventCast patchouli = CreateCast(CharType.Patchouli);
		patchouli.SetPosition(EventCast.Alignment.Outside_Right);
		patchouli.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(patchouli);
		PrintSubtitleWithSpeed("戦いは効率良くやるべきよ。\nこんな風にね。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.4f));
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0003_50");
		// Clean is called last, after FadeOut has completed.
		Clean();
	}
}
