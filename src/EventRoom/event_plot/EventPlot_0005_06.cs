/// <summary>
/// Plays a five-line dialogue among three casts and then unlocks a scenario if IsScenarioUnlocked
/// returns false. No buffs are given; the only persistent effect is the UnlockScenario call inside
/// the guard.
/// </summary>
public class EventPlot_0005_06 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0005_06");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast remilia = CreateCast(CharType.Remilia);
		EventCast frandre = CreateCast(CharType.Frandre);
		
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		// Reimu and Remilia both start at Outside_Left but stop at different alignments, Mid_Left
		// and Left, so they end at separate positions.
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		frandre.SetPosition(EventCast.Alignment.Outside_Right);
		
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1,
		             iTween.EaseType.easeOutBack);
		remilia.MoveTo(EventCast.Alignment.Left, 1,
		               iTween.EaseType.easeOutBack);
		frandre.MoveTo(EventCast.Alignment.Mid_Right, 1,
		               iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(frandre);
		PrintSubtitleWithSpeed(
			"あー、楽しい！\n" +
			"やっぱりみんなと遊ぶのは楽しいわね、うふふふ…。");
		
		yield return StartCoroutine(WaitSubtitle(2.13f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed(
			"さ、もう気がすんだでしょ？\n" +
			"そろそろ帰らせてもらうわよ。");
		
		yield return StartCoroutine(WaitSubtitle(1.87f));
		
		MoveToTop(frandre);
		PrintSubtitleWithSpeed(
			"何言ってるの？\n" +
			"まだまだ全然遊び足りないわ。" +
			"今度はパワー全開で行かせてもらうわね。");
		
		yield return StartCoroutine(WaitSubtitle(2.73f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ちょ、ちょっと…。");
		
		yield return StartCoroutine(WaitSubtitle(0.60f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed(
			"だから言ったでしょう？\n" +
			"気が済むまで付き合うしかない、って。");
		
		yield return StartCoroutine(WaitSubtitle(2.00f));
		
		// IsScenarioUnlocked and UnlockScenario receive the same pair, 0 and 6, so the check and
		// the write refer to the same entry; the message wait comes before the write.
		if (!SaveData.IsScenarioUnlocked(0, 6))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("Chapter1-7がアンロックされました。");
			
			yield return StartCoroutine(WaitSubtitle());
			
			SaveData.UnlockScenario(0, 6);
		}
		
		yield return StartCoroutine(Wait(0.5f));
		
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0005_06");

		Clean();
		
		yield break;
	}
}
