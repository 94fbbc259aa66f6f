/// <summary>
/// Single-cast scene: a CharType.Patchouli cast slides from the right edge to center and speaks one
/// subtitled line, then the scene fades out and is cleaned up.
/// </summary>
public class EventPlot_0003_02 : EventPlot {
	protected override System.Collections.IEnumerator PlaySub()
	{
		print("begin EventPlot_0003_02");
		yield return StartCoroutine(FadeIn());
		EventCast patchouli = CreateCast(CharType.Patchouli);
		patchouli.SetPosition(EventCast.Alignment.Outside_Right);
		patchouli.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(patchouli);
		PrintSubtitleWithSpeed("なるほど…。\nコツは飲み込めてきたわね。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.33f));
		// This extra half-second pause comes after the subtitle and before the fade out.
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0003_02");
		Clean();
	}
}
