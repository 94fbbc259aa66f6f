/// <summary>
/// Plays a nine-line exchange between two casts and then adds 3 to a power gauge. Lines alternate
/// speakers: each MoveToTop picks the next speaker before PrintSubtitleWithSpeed, and each line is
/// held by WaitSubtitle with its own value. The reward is announced and waited on before
/// AddSpecaPower runs.
/// </summary>
public class EventPlot_0006_00 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0006_00");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast remilia = CreateCast(CharType.Remilia);
		
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		remilia.SetPosition(EventCast.Alignment.Outside_Right);
		
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1,
		             iTween.EaseType.easeOutBack);
		remilia.MoveTo(EventCast.Alignment.Mid_Right, 1,
		               iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed(
			"4人に分身したわよ？\n" +
			"ほんとメチャクチャね。");
		
		yield return StartCoroutine(WaitSubtitle(1.43f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed(
			"人ごとみたいに言ってる場合じゃないわよ。\n" +
			"このままじゃ、お屋敷がメチャクチャになってしまうじゃない。");
		
		// This is the largest wait value in the scene, 3.33, against 0.47 for the shortest line
		// that follows.
		yield return StartCoroutine(WaitSubtitle(3.33f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("知らないわよ。");
		
		yield return StartCoroutine(WaitSubtitle(0.47f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed(
			"知らないじゃすまないわよ？\n" +
			"キチンと責任取って、フランの「遊び」に付き合っていってもらうわ。");
		
		yield return StartCoroutine(WaitSubtitle(3.07f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed(
			"あら、案外優しいのね。");
		
		yield return StartCoroutine(WaitSubtitle(0.73f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed(
			"あれでも大切な妹なのよ？");
		
		yield return StartCoroutine(WaitSubtitle(0.80f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed(
			"大切な妹、ねえ…。");
		
		yield return StartCoroutine(WaitSubtitle(0.60f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed(
			"貴方なんかにはわからないだろうけど、" +
			"私なりの愛し方なのよ、これでも。");
		
		yield return StartCoroutine(WaitSubtitle(2.27f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed(
			"吸血鬼って難しいわねえ…。");
		
		yield return StartCoroutine(WaitSubtitle(0.87f));

		PlaySE(EventSE.Good);
		SystemMessage("味方のパワーゲージが3上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		// The second argument, 3, matches the number in the announcement text, so changing one
		// means changing the other; the first argument, 0, is the same one EventPlot_0006_03
		// passes.
		AddSpecaPower(0, 3);
		
		yield return StartCoroutine(Wait(0.5f));
		
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0006_00");
		
		Clean();
		
		yield break;
	}
}
