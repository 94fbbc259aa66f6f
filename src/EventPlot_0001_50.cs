/*
 * Plays a one-line scene in strict order. A single cast slides from the right edge to Center and
 * speaks once. A 0.5 s Wait then pauses before FadeOut and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0001_50 : EventPlot
{
	public EventPlot_0001_50 ()
	{
	}

	protected override IEnumerator	PlaySub () {
		print ("begin EventPlot_0001_50");
		
		// フェードイン
		yield return StartCoroutine (FadeIn ());
		
		// キャストを出す
		EventCast	cirno = CreateCast (CharType.Cirno);
		// 場所を決めて
		cirno.SetPosition (EventCast.Alignment.Outside_Right);
		// 移動させる
		cirno.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		// 出揃うまでちょっと待つ
		yield return StartCoroutine (Wait (1.0f));
		
		// ウィンドウ表示
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		// 台詞いれて喋る
		MoveToTop (cirno);
		PrintSubtitleWithSpeed ("いくぞー！\nさいきょーのあたいの必殺技、受けてみろー！", 1.0f / 15);
		// 27 / 15f is 1.8 s, computed by float division.
		yield return StartCoroutine (WaitSubtitle (27 / 15f));
		
		// 余韻
		yield return StartCoroutine (Wait (0.5f));
		
		// フェードとか
		yield return StartCoroutine (FadeOut ());
		
		print ("end EventPlot_0001_50");
		Clean ();
	}
}
