/*
 * Plays a three-line dialogue between Reimu and Remilia and then raises a power gauge. The casts
 * enter from opposite sides and their lines alternate, each held with WaitSubtitle. A sound and a
 * system message follow, and after one more yield AddSpecaPower is called with 0 and 3f. The scene
 * ends with a fade-out and Clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventPlot_0005_00 : EventPlot {
	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0005_00");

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
		PrintSubtitleWithSpeed("まったく…ほんと、どうすんのよ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.07f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed("そりゃ、いくら地下室にいるからって、屋敷の中であんな大騒ぎしてたら、気が付かないほうがおかしいわよ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (3.33f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("仕方ない、最終調整と思ってがんばりますか…。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.47f));

		PlaySE(EventSE.Good);
		SystemMessage("味方のパワーゲージが3上昇した！");
		yield return StartCoroutine (WaitSubtitle (0f));
		// The 3f amount is the rise the preceding message announces. It is applied only after the
		// coroutine resumes from WaitSubtitle(0f).
		AddSpecaPower (0, 3f);

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0005_00");
		Clean ();
	}
}
