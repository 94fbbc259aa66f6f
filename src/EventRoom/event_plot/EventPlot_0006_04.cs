/// <summary>
/// Plays a five-line exchange, gives one character attack and speed buffs, and calls UnlockChar
/// when IsCharUnlocked returns false. Each reward is announced, waited on and then applied, and the
/// unlock block writes the save only after its own message wait. The scene ends with a short Wait,
/// FadeOut and Clean.
/// </summary>
public class EventPlot_0006_04 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0006_04");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast cirno = CreateCast(CharType.Cirno);
		EventCast frandre = CreateCast(CharType.Frandre);
		
		cirno.SetPosition(EventCast.Alignment.Outside_Left);
		frandre.SetPosition(EventCast.Alignment.Outside_Right);
		
		cirno.MoveTo(EventCast.Alignment.Mid_Left, 1,
		             iTween.EaseType.easeOutBack);
		frandre.MoveTo(EventCast.Alignment.Mid_Right, 1,
		               iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(cirno);
		PrintSubtitleWithSpeed(
			"なななな何よアンタ。\n" +
			"ああああたいと戦おうっていうの！？");
		
		yield return StartCoroutine(WaitSubtitle(1.87f));
		
		MoveToTop(frandre);
		PrintSubtitleWithSpeed("…。");
		
		// The silent line gets the smallest wait value in the scene, 0.13.
		yield return StartCoroutine(WaitSubtitle(0.13f));
		
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("な、なんとか言いなさいよ！");
		
		yield return StartCoroutine(WaitSubtitle(0.87f));
		
		MoveToTop(frandre);
		PrintSubtitleWithSpeed("…うふふふ…一緒に…遊びましょう…？");
		
		yield return StartCoroutine(WaitSubtitle(1.20f));
		
		MoveToTop(cirno);
		PrintSubtitleWithSpeed(
			"あ、アンタなんかがあたいにかなうわけ無いでしょ！\n" +
			"あたいはさいきょーなんだから！");
		
		yield return StartCoroutine(WaitSubtitle(2.67f));

		PlaySE(EventSE.Good);
		SystemMessage("チルノの攻撃力が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		// Both buffs here pass 30 as the last argument, where other scenes pass 50 or 125.
		AddBuff(CharType.Cirno, BuffEffect.Type.AttackBonus, 50, 30);

		PlaySE(EventSE.Good);
		SystemMessage("チルノの速度が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		AddBuff(CharType.Cirno, BuffEffect.Type.SpeedBonus, 5, 30);

		// The same CharType.Cirno and 1 go to IsCharUnlocked and UnlockChar, keeping the check and
		// the write on one entry.
		if (!SaveData.IsCharUnlocked(CharType.Cirno, 1))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("チルノ★が使用可能になりました。");
			
			yield return StartCoroutine(WaitSubtitle());
			
			SaveData.UnlockChar(CharType.Cirno, 1);
		}
		
		yield return StartCoroutine(Wait(0.5f));
		
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0006_04");
		
		Clean();
		
		yield break;
	}
}
