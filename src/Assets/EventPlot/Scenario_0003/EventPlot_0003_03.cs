/// <summary>
/// Scene in which the CharType.Reimu and CharType.Meirin casts enter from opposite sides, trade
/// three alternating subtitled lines, then end with a defense buff on CharType.Meirin before fading
/// out. The steps run strictly in order because each one is awaited through a yielded
/// StartCoroutine.
/// </summary>
public class EventPlot_0003_03 : EventPlot {
	protected override System.Collections.IEnumerator PlaySub()
	{
		print("begin EventPlot_0003_03");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast meirin = CreateCast(CharType.Meirin);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		meirin.SetPosition(EventCast.Alignment.Outside_Right);
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		meirin.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		// Each line is preceded by MoveToTop on its speaker, and the target switches whenever the
		// speaker changes.
		MoveToTop(meirin);
		PrintSubtitleWithSpeed("すいません…。\n私はなんでこんな事してるんでしょうか…？", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.87f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("いまさら何言ってるの。\n乗りかかった船よ。最後まで付き合いなさい。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(2.20f));
		MoveToTop(meirin);
		PrintSubtitleWithSpeed("そんなぁ…。とほほ…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.73f));
		PlaySE(EventSE.Good);
		SystemMessage("紅美鈴の防御力が上昇した！");
		yield return StartCoroutine(WaitSubtitle());
		// The buff is added only after the system message's WaitSubtitle returns, so the message
		// appears before the buff is applied.
		AddBuff(CharType.Meirin, BuffEffect.Type.DefenseBonus, 30f, 50f);
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0003_03");
		Clean();
	}
}
