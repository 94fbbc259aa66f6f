/*
 * Plays a single-line scene: Remilia slides from off-screen right to Center, the window opens, and
 * she speaks one line before the fade-out and Clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventPlot_0004_50 : EventPlot {
	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0004_50");

		yield return StartCoroutine (FadeIn ());

		EventCast remilia = CreateCast (CharType.Remilia);
		remilia.SetPosition (EventCast.Alignment.Outside_Right);
		remilia.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		// MoveToTop is called even with only one cast, which keeps the same pattern used in the
		// multi-speaker scenes.
		MoveToTop (remilia);
		PrintSubtitleWithSpeed("フフフ…吸血鬼の真の恐ろしさ…\nその目に焼き付けなさい。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.87f));

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0004_50");
		Clean ();
	}
}
