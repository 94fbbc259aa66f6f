/// <summary>
/// Plays a scripted two-cast scene as a coroutine: fade in, slide the CharType.Marisa and
/// CharType.Koakuma casts in from opposite edges, exchange two subtitled lines, then announce and
/// apply an attack buff before fading out and cleaning up. Each yielded StartCoroutine holds the
/// script until that step finishes.
/// </summary>
public class EventPlot_0003_01 : EventPlot {
	protected override System.Collections.IEnumerator PlaySub()
	{
		print("begin EventPlot_0003_01");
		yield return StartCoroutine(FadeIn());
		EventCast marisa = CreateCast(CharType.Marisa);
		EventCast koakuma = CreateCast(CharType.Koakuma);
		marisa.SetPosition(EventCast.Alignment.Outside_Left);
		koakuma.SetPosition(EventCast.Alignment.Outside_Right);
		// MoveTo is not yielded, so both casts slide at the same time, and the 1-second Wait below
		// matches their 1-second move.
		marisa.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		koakuma.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(marisa);
		PrintSubtitleWithSpeed("しっかし、お前のとこの上司も物好きだよなあ。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.47f));
		MoveToTop(koakuma);
		PrintSubtitleWithSpeed("否定は出来ませんね…。\nですけど、私はあくまでこの図書館の司書であり、パチュリー様の助手であり続けます！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(3.47f));
		PlaySE(EventSE.Good);
		SystemMessage("霧雨魔理沙の攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle());
		AddBuff(CharType.Marisa, BuffEffect.Type.AttackBonus, 10, 125);
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0003_01");
		Clean();
	}
}
