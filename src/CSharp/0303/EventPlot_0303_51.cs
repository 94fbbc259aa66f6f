/*
 * Plays a single line from Mokou with the same steps as the Keine one-liner: an entrance from
 * Outside_Right to Center, the window, one awaited subtitle of 0.87, a half-second pause, the
 * fade-out and then Clean.
 */
using UnityEngine;
using System.Collections;
//仕方ない…可哀想だが燃やし尽くしてやるよ、私の炎で。
public class EventPlot_0303_51 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0303_51");
		yield return StartCoroutine (FadeIn());

		EventCast mokou = CreateCast (CharType.Mokou);

		mokou.SetPosition (EventCast.Alignment.Outside_Right);

		mokou.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("仕方ない…可哀想だが燃やし尽くしてやるよ、私の炎で。");
		yield return StartCoroutine (WaitSubtitle (0.87f));

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut());

		print ("end EventPlot_0303_51");
		Clean ();
	}
}
