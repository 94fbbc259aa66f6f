/*
 * Plays a single line from Keine: she slides from Outside_Right to Center, the window opens, the
 * line is shown and awaited, and after a half-second pause the scene fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;
//お前の行動、なかったことにしてやろう！
public class EventPlot_0303_50 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0303_50");
		yield return StartCoroutine (FadeIn());

		EventCast keine = CreateCast (CharType.Keine);

		keine.SetPosition (EventCast.Alignment.Outside_Right);

		keine.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("お前の行動、なかったことにしてやろう！");
		yield return StartCoroutine (WaitSubtitle (0.63f));

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut());

		print ("end EventPlot_0303_50");
		Clean ();
	}
}
