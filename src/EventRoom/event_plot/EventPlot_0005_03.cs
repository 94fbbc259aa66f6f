/// <summary>
/// Runs a two-line exchange and then raises one character's attack. The coroutine fades in, slides
/// both casts from opposite outside alignments to the middle positions and opens the window. It
/// plays two lines, announces the buff, waits, applies it, and fades out before Clean.
/// </summary>
public class EventPlot_0005_03 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0005_03");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast marisa = CreateCast(CharType.Marisa);
		EventCast frandre = CreateCast(CharType.Frandre);
		
		marisa.SetPosition(EventCast.Alignment.Outside_Left);
		frandre.SetPosition(EventCast.Alignment.Outside_Right);
		
		marisa.MoveTo(EventCast.Alignment.Mid_Left, 1,
		              iTween.EaseType.easeOutBack);
		frandre.MoveTo(EventCast.Alignment.Mid_Right, 1,
		               iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());

		MoveToTop(marisa);
		PrintSubtitleWithSpeed("ここは私に任せな！");
		
		yield return StartCoroutine(WaitSubtitle(0.60f));
		
		MoveToTop(frandre);
		PrintSubtitleWithSpeed(
			"あー、そういうことするんだ。\n" +
			"うふふふ…。");
		
		yield return StartCoroutine(WaitSubtitle(1.40f));

		PlaySE(EventSE.Good);
		SystemMessage("霧雨魔理沙の攻撃力が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		// Applied only after the announcement's wait, so the message comes before the AddBuff
		// call.
		AddBuff(CharType.Marisa, BuffEffect.Type.AttackBonus, 50, 50);
		
		yield return StartCoroutine(Wait(0.5f));
		
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0005_03");
		
		Clean();
		
		yield break;
	}
}
