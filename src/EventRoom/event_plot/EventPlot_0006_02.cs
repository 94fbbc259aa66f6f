/// <summary>
/// Shows a single cast who speaks one line and then receives three buffs: attack, defense and
/// speed. The three announce-wait-apply blocks run strictly in order, each AddBuff following the
/// WaitSubtitle of its own message. They come before the closing Wait, FadeOut and Clean.
/// </summary>
public class EventPlot_0006_02 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0006_02");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast reimu = CreateCast(CharType.Reimu);
		
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		
		reimu.MoveTo(EventCast.Alignment.Center, 1,
		             iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed(
			"ま、そこまで言われちゃったら、" +
			"博麗の巫女の名にかけてなんとかしないとね。\n" +
			"妖怪退治は得意分野よ！");
		
		yield return StartCoroutine(WaitSubtitle(3.20f));

		PlaySE(EventSE.Good);
		SystemMessage("博麗霊夢の攻撃力が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		AddBuff(CharType.Reimu, BuffEffect.Type.AttackBonus, 30, 50);

		PlaySE(EventSE.Good);
		SystemMessage("博麗霊夢の防御力が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		AddBuff(CharType.Reimu, BuffEffect.Type.DefenseBonus, 30, 50);

		PlaySE(EventSE.Good);
		SystemMessage("博麗霊夢の速度が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		// The speed buff passes 3 where attack and defense pass 30; all three share 50 as the last
		// argument.
		AddBuff(CharType.Reimu, BuffEffect.Type.SpeedBonus, 3, 50);

		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0006_02");

		Clean();
		
		yield break;
	}
}
