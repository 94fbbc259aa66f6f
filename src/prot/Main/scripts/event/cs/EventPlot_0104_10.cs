/*
 * Plays a dialogue scene in which two characters enter first, a third interrupts, and a fourth
 * arrives last. Cast positions are shuffled between exchanges to make room. All four casts are
 * created and parked offstage up front, but the right-side pair stays off screen until their
 * MoveTo calls run later in the sequence. Every step yields on a base-class helper coroutine, so
 * moves, waits and subtitles happen strictly in order, and no save data or buffs are touched.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0104_10 : EventPlot {
	public EventPlot_0104_10 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0104_10");
		yield return StartCoroutine (FadeIn ());
		
		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast remilia = CreateCast (CharType.Remilia);
		EventCast ran = CreateCast (CharType.Ran);
		EventCast tyen = CreateCast (CharType.Tyen);
		
		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		remilia.SetPosition (EventCast.Alignment.Outside_Left);
		// ran and tyen are placed offstage here but not moved until later, so they stay out of
		// view during the opening exchange.
		ran.SetPosition (EventCast.Alignment.Outside_Right);
		tyen.SetPosition (EventCast.Alignment.Outside_Right);
		
		// Only two casts enter at first. reimu takes Center and steps aside later.
		reimu.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));

		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("しっかし、何度来てもこの冥界ってのは気分良くないわねえ。やっぱり行くのやめようかしら。");
		yield return StartCoroutine (WaitSubtitle (2.87f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("ここまで来て何を言い出すのかしら、この巫女は。");
		yield return StartCoroutine (WaitSubtitle (1.53f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("なんかもう面倒に…。\n" +
								"そもそも、ここに来ることになったのはあんたが…。");
		yield return StartCoroutine (WaitSubtitle (2.33f));

		// Repositioning: reimu slides from Center to Mid_Left and remilia from Mid_Left to Left,
		// which frees Mid_Right for tyen's entrance from offstage right. The three tweens run
		// together, and the 1.0 wait below covers them.
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		tyen.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));
		
		MoveToTop (tyen);
		PrintSubtitleWithSpeed ("ちょっとまったー！\n" +
								"ここから先は通しません！");
		yield return StartCoroutine (WaitSubtitle (1.47f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("霊夢、お客さんよ。");
		yield return StartCoroutine (WaitSubtitle (0.6f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("またやられに来たの？");
		yield return StartCoroutine (WaitSubtitle (0.67f));

		MoveToTop (tyen);
		PrintSubtitleWithSpeed ("今回は藍さまもいらっしゃるから負けないもん！");
		yield return StartCoroutine (WaitSubtitle (1.47f));

		// ran takes Mid_Right, so tyen is pushed on to Right in the same beat. Both tweens start
		// together and share the following wait.
		ran.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		tyen.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));
		
		MoveToTop (ran);
		PrintSubtitleWithSpeed ("皆様、お久しぶりです。");
		yield return StartCoroutine (WaitSubtitle (0.73f));

		// An extra 0.5 wait after the last subtitle precedes the fade, as in the other scenes.
		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0104_10");
		Clean ();
	}
}
