/*
 * Plays a one-line cut-in for Cirno. She slides from off the right edge to Center, the subtitle
 * window opens and shows her line, then the scene waits, fades out and calls Clean().
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0302_50 : EventPlot {
	
	// チルノの援軍
	protected override IEnumerator PlaySub(){
		print("begin EventPlot_0302_50");
		yield return StartCoroutine(FadeIn());
		EventCast cirno = CreateCast(CharType.Cirno);
		
		cirno.SetPosition(EventCast.Alignment.Outside_Right);
		cirno.MoveTo(EventCast.Alignment.Center,1);
		yield return StartCoroutine(Wait(1));
		
		// SubtitleWindowを開く
		yield return StartCoroutine(AutoOpenWindow());
		
		// MoveToTop is still called with only one cast on stage, following the same per-line
		// pattern as the larger scenes.
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("こんどこそ凍っちゃえ～！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.4f));
		
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0302_50");
		
		Clean();
	}
	
}
