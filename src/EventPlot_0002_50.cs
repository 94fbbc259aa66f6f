/*
 * Plays a one-line scene. A single cast slides from the right edge to Center, speaks once, waits
 * 0.5 s, then fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0002_50 : EventPlot
{
	public EventPlot_0002_50 ()
	{
	}

	protected override IEnumerator	PlaySub () {
		print ("begin EventPlot_0002_50");
		
		// フェードイン
		yield return StartCoroutine (FadeIn ());
		
		// キャストを出す
		EventCast	meirin = CreateCast (CharType.Meirin);
		// 場所を決めて
		meirin.SetPosition (EventCast.Alignment.Outside_Right);
		// 移動させる
		meirin.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		// 出揃うまでちょっと待つ
		yield return StartCoroutine (Wait (1.0f));
		
		// ウィンドウ表示
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		// 台詞いれて喋る
		MoveToTop (meirin);
		PrintSubtitleWithSpeed ("我が拳の誇りにかけて、この門は通せません！", 1.0f / 15);
		// 21 / 15f is 1.4 s.
		yield return StartCoroutine (WaitSubtitle (21 / 15f));
		
		// 余韻
		yield return StartCoroutine (Wait (0.5f));
		
		// フェードとか
		yield return StartCoroutine (FadeOut ());
		
		print ("end EventPlot_0002_50");
		Clean ();
	}
}
