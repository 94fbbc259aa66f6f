/// <summary>
/// Scene in which the CharType.Reimu and CharType.Patchouli casts slide in from opposite edges,
/// trade four alternating subtitled lines, and end with an intellect buff on CharType.Reimu. Like
/// the other scenes, it fades in first and calls Clean only after FadeOut has finished.
/// </summary>
public class EventPlot_0003_04 : EventPlot {
	protected override System.Collections.IEnumerator PlaySub()
	{
		print("begin EventPlot_0003_04");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast patchouli = CreateCast(CharType.Patchouli);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		patchouli.SetPosition(EventCast.Alignment.Outside_Right);
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		patchouli.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("どう？", 0.06666667f);
		// Each WaitSubtitle gets its own duration per line, ranging from 0.2 for this short line
		// up to 3.07 for the longest one below.
		yield return StartCoroutine(WaitSubtitle(0.2f));
		MoveToTop(patchouli);
		PrintSubtitleWithSpeed("そうね。\n流れはだいたい把握したわ。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.2f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("それはよかったわ。\n歯ごたえ無さ過ぎても困るものね。どんどんやり返してきてもらっていいのよ？", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(3.07f));
		MoveToTop(patchouli);
		PrintSubtitleWithSpeed("ふふ…そうさせてもらうわ。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.87f));
		PlaySE(EventSE.Good);
		SystemMessage("博麗霊夢の知力が上昇した！");
		yield return StartCoroutine(WaitSubtitle());
		// This is applied after the message's wait, so the announcement comes before the buff.
		AddBuff(CharType.Reimu, BuffEffect.Type.IntellectBonus, 30f, 125f);
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0003_04");
		Clean();
	}
}
