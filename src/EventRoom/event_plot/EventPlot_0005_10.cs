/// <summary>
/// Plays a dialogue-only scene among three casts with no buffs, unlocks or save changes. The
/// entrance positions repeat the three-cast layout of EventPlot_0005_06. After the last line the
/// script waits, fades out and calls Clean.
/// </summary>
public class EventPlot_0005_10 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0005_10");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast remilia = CreateCast(CharType.Remilia);
		EventCast frandre = CreateCast(CharType.Frandre);
		
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		frandre.SetPosition(EventCast.Alignment.Outside_Right);
		
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1,
		             iTween.EaseType.easeOutBack);
		remilia.MoveTo(EventCast.Alignment.Left, 1,
		               iTween.EaseType.easeOutBack);
		frandre.MoveTo(EventCast.Alignment.Mid_Right, 1,
		               iTween.EaseType.easeOutBack);
		
		// Wait and then AutoOpenWindow run back to back: the window opens only after the Wait
		// coroutine ends, and the entrances are not otherwise awaited.
		yield return StartCoroutine(Wait(1));
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ちょっと、どうすんのよ、レミリア。");
		
		yield return StartCoroutine(WaitSubtitle(1.13f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed(
			"私のせいじゃないわよ。\n" +
			"それに、こうなったらもうダメね。" +
			"フランの気が済むまで付き合ってやらないと。");
		
		yield return StartCoroutine(WaitSubtitle(3.27f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed(
			"冗談じゃないわよ。あんたの妹、メチャクチャじゃない。");
		
		yield return StartCoroutine(WaitSubtitle(1.73f));
		
		MoveToTop(frandre);
		PrintSubtitleWithSpeed(
			"何をヒソヒソ話してるの？\n" +
			"さあ、早く始めましょうよ、お姉さまも一緒に…。" +
			"くすくすくす…。");
		
		yield return StartCoroutine(WaitSubtitle(2.93f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("まったく、とんだヤブヘビだわ…。");
		
		// With no reward step, this last subtitle wait is followed directly by the closing Wait
		// and FadeOut.
		yield return StartCoroutine(WaitSubtitle(1.07f));

		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0005_10");

		Clean();
		
		yield break;
	}
}
