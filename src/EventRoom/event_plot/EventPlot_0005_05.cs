/// <summary>
/// Plays a three-line dialogue, raises one character's attack and calls UnlockChar when
/// IsCharUnlocked returns false. The coroutine flow matches the other scenes: fade in, slide casts
/// in, open the window, dialogue with waits, rewards, fade out, Clean.
/// </summary>
public class EventPlot_0005_05 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0005_05");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast sakuya = CreateCast(CharType.Sakuya);
		EventCast meirin = CreateCast(CharType.Meirin);
		
		// Sides are mirrored here: Sakuya enters from the right and Meirin from the left, so
		// Meirin speaks from Mid_Left.
		sakuya.SetPosition(EventCast.Alignment.Outside_Right);
		meirin.SetPosition(EventCast.Alignment.Outside_Left);
		
		sakuya.MoveTo(EventCast.Alignment.Mid_Right, 1,
		              iTween.EaseType.easeOutBack);
		meirin.MoveTo(EventCast.Alignment.Mid_Left, 1,
		              iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));
		
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(meirin);
		PrintSubtitleWithSpeed("咲夜さん…いったいどうすればいいのでしょう…？");
		
		yield return StartCoroutine(WaitSubtitle(1.53f));
		
		MoveToTop(sakuya);
		PrintSubtitleWithSpeed("はぁ…こうなったら、なんとかお二人を止めるしか無いでしょう。");
		
		yield return StartCoroutine(WaitSubtitle(2.00f));
		
		MoveToTop(meirin);
		PrintSubtitleWithSpeed(
			"さっきまでのんびり門番してたはずなのに、" +
			"なぜこんなことに…。\n" +
			"でも…やるしかないか…！");
		
		yield return StartCoroutine(WaitSubtitle(2.87f));

		PlaySE(EventSE.Good);
		SystemMessage("紅美鈴の攻撃力が上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		AddBuff(CharType.Meirin, BuffEffect.Type.AttackBonus, 30, 125);

		// The check reads Meirin with argument 1, the same pair passed to UnlockChar, so both must
		// change together.
		if (!SaveData.IsCharUnlocked(CharType.Meirin, 1))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("紅美鈴★が使用可能になりました。");
			
			yield return StartCoroutine(WaitSubtitle());
			
			SaveData.UnlockChar(CharType.Meirin, 1);
		}
		
		yield return StartCoroutine(Wait(0.5f));
		
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0005_05");
		
		Clean();
		
		yield break;
	}
}
