/*
 * Plays a short dialogue cutscene as a coroutine. After the fade-in, two casts slide in from
 * opposite off-screen sides and the text window opens. Three lines then alternate between them.
 * Each line first brings its speaker to the front and is then held with WaitSubtitle. A fade-out
 * and Clean end the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventPlot_0004_01 : EventPlot {
	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0004_01");

		yield return StartCoroutine (FadeIn ());

		EventCast remilia = CreateCast (CharType.Remilia);
		EventCast sakuya = CreateCast (CharType.Sakuya);
		remilia.SetPosition (EventCast.Alignment.Outside_Left);
		sakuya.SetPosition (EventCast.Alignment.Outside_Right);
		remilia.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		sakuya.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		// MoveTo is not yielded, so both slides run at the same time. This 1.0 s wait matches
		// their 1.0 s duration.
		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (sakuya);
		PrintSubtitleWithSpeed("お嬢様、ここはわたくしが…。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.93f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed("フフフ…咲夜、せっかくあの巫女が私を指名してきたのよ？この私自らが相手をしてあげないと可哀想じゃない。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (3.4f));

		MoveToTop (sakuya);
		PrintSubtitleWithSpeed("これは出すぎた真似をいたしました。\n御意のままに…。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.73f));

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0004_01");
		Clean ();
	}
}
