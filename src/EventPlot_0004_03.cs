/*
 * Plays a four-line exchange between Reimu and Remilia with no gameplay effect. Both casts are
 * created off-screen, moved to the mid slots, and the window is opened after their 1.0 s move.
 * Lines then alternate, each preceded by MoveToTop on its speaker and held with WaitSubtitle. The
 * scene ends with a fade-out and Clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventPlot_0004_03 : EventPlot {
	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0004_03");

		yield return StartCoroutine (FadeIn ());

		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast remilia = CreateCast (CharType.Remilia);
		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		remilia.SetPosition (EventCast.Alignment.Outside_Right);
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("どう？\nお気に召したかしら？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.93f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed("そうねえ…。\nもうちょっとエレガントに戦えると、なお良いわね。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.07f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("あらそう。\nでも、それはあなた次第ってところもあるわね。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.87f));

		// The last spoken line is followed by an extra 0.5 s pause before FadeOut starts.
		MoveToTop (remilia);
		PrintSubtitleWithSpeed("フフ…なるほどね。言うじゃない。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.07f));

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0004_03");
		Clean ();
	}
}
