/// <summary>
/// Plays a three-line exchange between two casts and then gives two buffs, speed to one and defense
/// to the other. Each buff follows its own announcement and wait, so the two AddBuff calls run in
/// sequence with a message between them. No save data is read or written.
/// </summary>
public class EventPlot_0006_01 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0006_01");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast remilia = CreateCast(CharType.Remilia);
		EventCast sakuya = CreateCast(CharType.Sakuya);
		
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		sakuya.SetPosition(EventCast.Alignment.Outside_Right);
		
		remilia.MoveTo(EventCast.Alignment.Mid_Left, 1,
		               iTween.EaseType.easeOutBack);
		sakuya.MoveTo(EventCast.Alignment.Mid_Right, 1,
		              iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(sakuya);
		PrintSubtitleWithSpeed("お嬢様…。");
		
		yield return StartCoroutine(WaitSubtitle(0.33f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed(
			"紅魔館の主として、あの子の姉として、" +
			"私が相手をしてあげないとね…。" +
			"やむを得ないとはいえ、" +
			"あの子には長い間地下暮らしを強いてきた訳だし。");
		
		// The second line has the largest wait value in the scene, 4.47.
		yield return StartCoroutine(WaitSubtitle(4.47f));
		
		MoveToTop(sakuya);
		PrintSubtitleWithSpeed(
			"お嬢様、ご無理はなさらないでください。\n" +
			"いざという時には、わたくしが…。");
		
		yield return StartCoroutine(WaitSubtitle(2.40f));

		PlaySE(EventSE.Good);
		SystemMessage("レミリアの速度が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		AddBuff(CharType.Remilia, BuffEffect.Type.SpeedBonus, 3, 50);

		PlaySE(EventSE.Good);
		SystemMessage("十六夜咲夜の防御力が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		// These values, 50 and 50 for Sakuya's defense, are the same ones EventPlot_0005_01 uses.
		AddBuff(CharType.Sakuya, BuffEffect.Type.DefenseBonus, 50, 50);
		
		yield return StartCoroutine(Wait(0.5f));
		
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0006_01");

		Clean();
		
		yield break;
	}
}
