/*
 * Plays a one-line Udonge scene. It fades in, creates the cast off-screen right and walks it to
 * Center, waits, opens the window, and shows and waits on the subtitle. It then pauses, fades out
 * and calls Clean.
 */
using UnityEngine;
using System.Collections;

// 0304_50
public class EventPlot_0304_50 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0304_50");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast udonge = CreateCast(CharType.Udonge);
		
		udonge.SetPosition(EventCast.Alignment.Outside_Right);
		udonge.MoveTo(EventCast.Alignment.Center);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow());
		MoveToTop(udonge);	PrintSubtitleWithSpeed("私の瞳は内なる狂気を呼び覚ます…。");
		yield return StartCoroutine(WaitSubtitle(0.57f));

		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0304_50");
		
		Clean();
	}
}
