/*
 * Shows a single line from Yuuka after she slides from off-screen right to the center, then pauses
 * 0.5f, fades out and calls Clean with no rewards or effects. Each step is yielded, so it finishes
 * before the next begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0305_50 : EventPlot
{
	public EventPlot_0305_50()
	{
	}
	
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0305_50");
		yield return StartCoroutine(FadeIn());
		EventCast yuuka = CreateCast(CharType.Yuuka);
		yuuka.SetPosition(EventCast.Alignment.Outside_Right);
		yuuka.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		// 幽香「オロカモノドモガ…！」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("オロカモノドモガ…！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.33f));
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0305_50");
		Clean();
	}
}
