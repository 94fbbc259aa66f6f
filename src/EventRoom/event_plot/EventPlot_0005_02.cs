/// <summary>
/// Plays a short exchange between two casts and then raises the speed of both. Entrance, window and
/// dialogue follow the same coroutine order as the other scenes. The rewards come as two
/// announce-then-apply pairs, one per character, each AddBuff waiting for its own message. No save
/// data is touched here.
/// </summary>
public class EventPlot_0005_02 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0005_02");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast rumia = CreateCast(CharType.Rumia);
		EventCast cirno = CreateCast(CharType.Cirno);
		
		rumia.SetPosition(EventCast.Alignment.Outside_Left);
		cirno.SetPosition(EventCast.Alignment.Outside_Right);
		
		rumia.MoveTo(EventCast.Alignment.Mid_Left, 1,
		             iTween.EaseType.easeOutBack);
		cirno.MoveTo(EventCast.Alignment.Mid_Right, 1,
		             iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(rumia);
		PrintSubtitleWithSpeed("…なんだかとっても怖いんだけど。");
		
		yield return StartCoroutine(WaitSubtitle(1.07f));
		
		MoveToTop(cirno);
		PrintSubtitleWithSpeed(
			"な、なに言ってるのよ！\n" +
			"あたいにかかれば吸血鬼姉妹なんて…。");
		
		yield return StartCoroutine(WaitSubtitle(2.00f));
		
		MoveToTop(rumia);
		PrintSubtitleWithSpeed("ほら、後ろ！");
		
		yield return StartCoroutine(WaitSubtitle(0.40f));

		MoveToTop(cirno);
		PrintSubtitleWithSpeed("わ、わーー！");

		yield return StartCoroutine(WaitSubtitle(0.40f));

		MoveToTop(cirno);
		PrintSubtitleWithSpeed("お、おどかさないでよ！");

		yield return StartCoroutine(WaitSubtitle(0.73f));

		PlaySE(EventSE.Good);
		SystemMessage("ルーミアの速度が上昇した！");
		
		yield return StartCoroutine(WaitSubtitle());

		// The buff is applied after its announcement is waited on; the second pair repeats the
		// pattern for the other cast with the identical values 2 and 50.
		AddBuff(CharType.Rumia, BuffEffect.Type.SpeedBonus, 2, 50);

		PlaySE(EventSE.Good);
		SystemMessage("チルノの速度が上昇した！");
		
		yield return StartCoroutine(WaitSubtitle());

		AddBuff(CharType.Cirno, BuffEffect.Type.SpeedBonus, 2, 50);
		
		yield return StartCoroutine(Wait(0.5f));
		
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0005_02");

		Clean();
		
		yield break;
	}
}
