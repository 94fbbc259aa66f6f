/*
 * Plays a three-line exchange between Cirno and Daiyousei that ends in an attack buff. The casts
 * enter from opposite sides, and speakers are raised with MoveToTop before each line. After the
 * last line, a sound and a message announce the buff and the coroutine yields once more. AddBuff
 * then gives Cirno AttackBonus 50f with 50f as the last argument, followed by a fade-out and
 * Clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventPlot_0004_05 : EventPlot {
	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0004_05");

		yield return StartCoroutine (FadeIn ());

		EventCast cirno = CreateCast (CharType.Cirno);
		EventCast daiyousei = CreateCast (CharType.Daiyousei);
		cirno.SetPosition (EventCast.Alignment.Outside_Left);
		daiyousei.SetPosition (EventCast.Alignment.Outside_Right);
		cirno.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		daiyousei.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (cirno);
		PrintSubtitleWithSpeed("えい！\nあいつら偉そうなこと言ってるけど、やっぱりあたいが最強ね！", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.2f));

		MoveToTop (daiyousei);
		PrintSubtitleWithSpeed("チ、チルノちゃん！\nあんまり前に出ると危ないよー！", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.67f));

		MoveToTop (cirno);
		PrintSubtitleWithSpeed("なに言ってるの大ちゃん！\nあたいさいきょーなんだから大丈夫だって！", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.2f));

		PlaySE(EventSE.Good);
		SystemMessage("チルノの攻撃力が上昇した！");
		// The message is shown and the coroutine yields on it before the buff is applied, the same
		// order the other buff scenes use.
		yield return StartCoroutine (WaitSubtitle (0f));
		AddBuff (CharType.Cirno, BuffEffect.Type.AttackBonus, 50f, 50f);

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0004_05");
		Clean ();
	}
}
