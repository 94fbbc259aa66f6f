/*
 * Plays a one-line cut-in for Mystia. She enters from off the right edge to Center, the window
 * opens and one subtitle is shown, then the scene waits, fades out and calls Clean().
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0302_52 : EventPlot {
	
	// ミスティアの援軍
	protected override IEnumerator PlaySub(){
		print("begin EventPlot_0302_52");
		yield return StartCoroutine(FadeIn());
		EventCast mystia = CreateCast(CharType.Mystia);
		
		mystia.SetPosition(EventCast.Alignment.Outside_Right);
		mystia.MoveTo(EventCast.Alignment.Center,1);
		yield return StartCoroutine(Wait(1));
		
		// SubtitleWindowを開く
		yield return StartCoroutine(AutoOpenWindow());
		
		// MoveToTop is kept even with a single cast, matching the per-line pattern used elsewhere.
		MoveToTop(mystia);
		PrintSubtitleWithSpeed("私の歌を聴いて～♪", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.3f));
		
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0302_52");
		
		Clean();
	}
	
}
