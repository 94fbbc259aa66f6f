/*
 * Plays a one-line scene: a single cast slides from offstage right to Center, speaks once after
 * the window opens, and the scene fades out, with each step waiting on the previous one through
 * yielded coroutines.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0104_50 : EventPlot {
	public EventPlot_0104_50 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0104_50");
		yield return StartCoroutine (FadeIn ());

		EventCast ran = CreateCast (CharType.Ran);
		ran.SetPosition (EventCast.Alignment.Outside_Right);
		// This tween is not yielded. The Wait of 1.0 below lets its 1.0 duration run out before
		// the window opens.
		ran.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));
		
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (ran);
		PrintSubtitleWithSpeed ("その力、封じさせてもらいます！");
		yield return StartCoroutine (WaitSubtitle (1.0f));
		
		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0104_50");
		Clean ();
	}
}
