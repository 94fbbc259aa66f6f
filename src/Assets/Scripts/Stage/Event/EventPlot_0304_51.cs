/*
 * Plays a one-line Medicine scene. It fades in, creates the cast off-screen right and walks it to
 * Center, waits, opens the window, and shows and waits on the subtitle. It then pauses, fades out
 * and calls Clean.
 */
using UnityEngine;
using System.Collections;

// 0304_51
public class EventPlot_0304_51 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0304_51");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast medicine = CreateCast(CharType.Medicine);
		
		medicine.SetPosition(EventCast.Alignment.Outside_Right);
		medicine.MoveTo(EventCast.Alignment.Center);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow());
		MoveToTop(medicine);	PrintSubtitleWithSpeed("コンパロコンパロ～♪");
		yield return StartCoroutine(WaitSubtitle(0.33f));

		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0304_51");
		
		Clean();
	}
}
