/*
 * Plays a four-line Reimu and Mokou exchange, then raises Reimu's range through AddBuff. It uses
 * the same fade, entrance and subtitle pattern as the other scenes of this set.
 */
using UnityEngine;
using System.Collections;
//ちょっと妹紅！
//慧音をどうにかしなさいよ！
//いやあ…
//慧音のやつ、学校や生徒のことになると、見境がなくなっちまうからさ…。
//悪いんだけど、しばらく付き合ってやってくれるか。
//ひと通り発散すれば収まるだろうからさ…。
//まったく、役に立たないわね…。
//なんでこんなに無駄なエネルギーを使うことになるのかしら…。
public class EventPlot_0303_04 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0303_04");
		yield return StartCoroutine (FadeIn());

		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast mokou = CreateCast (CharType.Mokou);

		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		mokou.SetPosition (EventCast.Alignment.Outside_Right);

		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		mokou.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("ちょっと妹紅！\n慧音をどうにかしなさいよ！");
		yield return StartCoroutine (WaitSubtitle (0.73f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("いやあ…\n慧音のやつ、学校や生徒のことになると、見境がなくなっちまうからさ…。");
		yield return StartCoroutine (WaitSubtitle (1.33f));

		// Mokou speaks two lines in a row, and MoveToTop is still called before the second.
		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("悪いんだけど、しばらく付き合ってやってくれるか。\nひと通り発散すれば収まるだろうからさ…。");
		yield return StartCoroutine (WaitSubtitle (1.53f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("まったく、役に立たないわね…。\nなんでこんなに無駄なエネルギーを使うことになるのかしら…。");
		yield return StartCoroutine (WaitSubtitle (1.53f));

		PlaySE (EventSE.Good);
		SystemMessage ("博麗霊夢の射程が上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));
		// The buff is applied after the notice's wait returns; this RangeBonus call passes 50.0
		// where the Frandre speed buff passes 30.0, with 3.0 in both.
		AddBuff (CharType.Reimu, BuffEffect.Type.RangeBonus, 3.0f, 50.0f);

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut());

		print ("end EventPlot_0303_04");
		// Clean is the final call, after the end log and the fade-out.
		Clean ();
	}
}
