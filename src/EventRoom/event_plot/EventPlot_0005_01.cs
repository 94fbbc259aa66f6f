/// <summary>
/// Stages a dialogue between two casts, then raises one cast's defense and, when IsCharUnlocked
/// returns false, makes a one-time UnlockChar call. As a coroutine, PlaySub fades in, spawns both
/// casts off-screen and slides them in, then opens the window. It plays each line with a wait,
/// announces and applies the rewards, fades out and calls Clean. Each yield return StartCoroutine
/// holds the script until that step ends.
/// </summary>
public class EventPlot_0005_01 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0005_01");

		yield return StartCoroutine(FadeIn());

		EventCast sakuya = CreateCast(CharType.Sakuya);
		EventCast frandre = CreateCast(CharType.Frandre);
		
		sakuya.SetPosition(EventCast.Alignment.Outside_Left);
		frandre.SetPosition(EventCast.Alignment.Outside_Right);
		
		// MoveTo is not yielded on, so both entrances start in the same frame.
		sakuya.MoveTo(EventCast.Alignment.Mid_Left, 1,
		              iTween.EaseType.easeOutBack);
		frandre.MoveTo(EventCast.Alignment.Mid_Right, 1,
		               iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());

		MoveToTop(sakuya);
		PrintSubtitleWithSpeed("妹様…余りご無茶は…。");
		
		yield return StartCoroutine(WaitSubtitle(0.73f));
		
		MoveToTop(frandre);
		PrintSubtitleWithSpeed(
			"あら、咲夜。\nあなたも私と遊んでくれるの？うふふふ…。");
		
		yield return StartCoroutine(WaitSubtitle(1.80f));
		
		MoveToTop(sakuya);
		PrintSubtitleWithSpeed(
			"妹様…。\n" +
			"…私は、お嬢様、並びに紅魔館にこの身を捧げております。");
		
		yield return StartCoroutine(WaitSubtitle(2.13f));
		
		MoveToTop(sakuya);
		PrintSubtitleWithSpeed(
			"紅魔館を守るためならば…" +
			"少々手荒なことをさせて頂くかもしれません。" +
			"ご了承くださいませ。");
		
		yield return StartCoroutine(WaitSubtitle(2.87f));
		
		MoveToTop(frandre);
		PrintSubtitleWithSpeed(
			"ほんとに？あはははは！\nそれは楽しみね、咲夜！\n" +
			"遊んでくれるなら、いくらでも了承するわ！");
		
		yield return StartCoroutine(WaitSubtitle(2.93f));

		PlaySE(EventSE.Good);
		SystemMessage("十六夜咲夜の防御力が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		AddBuff(CharType.Sakuya, BuffEffect.Type.DefenseBonus, 50, 50);
		
		// Only when IsCharUnlocked returns false do the unlock sound, message and UnlockChar run,
		// and the save is written after the message wait.
		if (!SaveData.IsCharUnlocked(CharType.Sakuya, 1))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("十六夜咲夜★が使用可能になりました。");
			
			yield return StartCoroutine(WaitSubtitle());
			
			SaveData.UnlockChar(CharType.Sakuya, 1);
		}
		
		yield return StartCoroutine(Wait(0.5f));
		
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0005_01");

		Clean();
		
		yield break;
	}
}
