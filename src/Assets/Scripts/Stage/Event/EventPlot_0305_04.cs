/*
 * Plays a Marisa and Yuuka exchange that ends with Marisa deciding to flee, then announces and
 * grants Marisa a speed buff. The buff call comes after the message wait, so the text appears
 * first.
 */
using UnityEngine;
using System.Collections;

// 0305_04
public class EventPlot_0305_04 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0305_04");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast marisa = CreateCast(CharType.Marisa);
		EventCast yuuka = CreateCast(CharType.Yuuka);
		
		marisa.SetPosition(EventCast.Alignment.Outside_Left);
		yuuka.SetPosition(EventCast.Alignment.Outside_Right);
	
		marisa.MoveTo(EventCast.Alignment.Mid_Left);
		yuuka.MoveTo(EventCast.Alignment.Mid_Right);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow());
		MoveToTop(marisa);	PrintSubtitleWithSpeed("おーい、幽香、幽香ってば！");
		yield return StartCoroutine(WaitSubtitle(0.43f));
		MoveToTop(yuuka);	PrintSubtitleWithSpeed("コロス…コロス…！");
		yield return StartCoroutine(WaitSubtitle(0.3f));
		MoveToTop(marisa);	PrintSubtitleWithSpeed("あー、だめだな、こりゃ…。\n三十六計逃げるに如かずだぜ！");
		yield return StartCoroutine(WaitSubtitle(0.97f));
		
		PlaySE(EventSE.Good);	SystemMessage("霧雨魔理沙の移動速度が上昇した！");
		// This AddBuff call takes two integer arguments, 3 and 30, after the buff type rather than
		// one amount. How they are read is decided by AddBuff, so check its signature before
		// changing them.
		yield return StartCoroutine(WaitSubtitle());		AddBuff(CharType.Marisa, BuffEffect.Type.SpeedBonus, 3, 30);
		
		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0305_04");
		
		Clean();
	}
}
