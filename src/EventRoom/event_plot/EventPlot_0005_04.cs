/// <summary>
/// Plays a four-line exchange, then gives one character two buffs and a one-time unlock. Both buffs
/// target Remilia and follow the announce, wait, apply order. The unlock is guarded by a save-data
/// check, so it runs only when IsCharUnlocked returns false. The scene then waits, fades out and
/// calls Clean.
/// </summary>
public class EventPlot_0005_04 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0005_04");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast remilia = CreateCast(CharType.Remilia);
		EventCast frandre = CreateCast(CharType.Frandre);
		
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		frandre.SetPosition(EventCast.Alignment.Outside_Right);
		
		remilia.MoveTo(EventCast.Alignment.Mid_Left, 1,
		               iTween.EaseType.easeOutBack);
		frandre.MoveTo(EventCast.Alignment.Mid_Right, 1,
		               iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());

		MoveToTop(frandre);
		PrintSubtitleWithSpeed(
			"あら、お相手してくださるの？お姉さま。");
		
		yield return StartCoroutine(WaitSubtitle(1.27f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed(
			"霊夢にああ言った手前、あなたは" +
			"私がなんとかしないといけないでしょう？");
		
		yield return StartCoroutine(WaitSubtitle(2.27f));
		
		MoveToTop(frandre);
		PrintSubtitleWithSpeed(
			"お姉さまにそれが出来て？");
		
		yield return StartCoroutine(WaitSubtitle(0.80f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed(
			"フフ…あなた自身で確かめて御覧なさい。");
		
		yield return StartCoroutine(WaitSubtitle(1.27f));

		PlaySE(EventSE.Good);
		SystemMessage("レミリアの攻撃力が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		// Both AddBuff calls here pass 20 and 125, and only the buff type differs, so changing one
		// call without the other makes the two effects diverge.
		AddBuff(CharType.Remilia, BuffEffect.Type.AttackBonus, 20, 125);

		PlaySE(EventSE.Good);
		SystemMessage("レミリアの防御力が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		AddBuff(CharType.Remilia, BuffEffect.Type.DefenseBonus, 20, 125);

		// UnlockChar is called after the message's wait, so the save change happens only once the
		// notice has run.
		if (!SaveData.IsCharUnlocked(CharType.Remilia, 1))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("レミリア★が使用可能になりました。");
			
			yield return StartCoroutine(WaitSubtitle());
			
			SaveData.UnlockChar(CharType.Remilia, 1);
		}
		
		yield return StartCoroutine(Wait(0.5f));
		
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0005_04");
		
		Clean();
		
		yield break;
	}
}
