/// <summary>
/// Shows a single cast that slides from outside the right edge to Center and speaks one line, then
/// waits, fades out and calls Clean. Nothing is granted or saved, making it the shortest scene
/// here.
/// </summary>
public class EventPlot_0005_50 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0005_50");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast frandre = CreateCast(CharType.Frandre);
		
		frandre.SetPosition(EventCast.Alignment.Outside_Right);
		
		frandre.MoveTo(EventCast.Alignment.Center, 1,
		               iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(frandre);
		PrintSubtitleWithSpeed(
			"さあ、楽しみましょう？\n" +
			"うふふふふ…。");
		
		yield return StartCoroutine(WaitSubtitle(1.27f));
		
		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0005_50");

		Clean();
		
		yield break;
	}
}
