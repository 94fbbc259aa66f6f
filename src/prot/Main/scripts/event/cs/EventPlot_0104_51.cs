/*
 * Plays a one-line scene for a single cast who enters from offstage right to Center, delivers one
 * subtitle and fades out, with each stage yielding on a base-class coroutine before the next
 * starts.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0104_51 : EventPlot {
	public EventPlot_0104_51 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0104_51");
		yield return StartCoroutine (FadeIn ());

		EventCast tyen = CreateCast (CharType.Tyen);
		tyen.SetPosition (EventCast.Alignment.Outside_Right);
		// The MoveTo is not yielded. The Wait of 1.0 after it gives the tween its full 1.0 before
		// the dialogue window opens.
		tyen.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));
		
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (tyen);
		PrintSubtitleWithSpeed ("藍様がいらっしゃれば楽勝です！");
		yield return StartCoroutine (WaitSubtitle (1.0f));
		
		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0104_51");
		Clean ();
	}
}
