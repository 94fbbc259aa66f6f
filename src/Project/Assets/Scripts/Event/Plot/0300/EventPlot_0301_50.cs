/*
 * Plays a one-line scene: a single portrait slides from off-screen right to Center, the auto
 * window opens, one subtitle is shown and waited on, then a 0.5f pause, fade-out and Clean run in
 * order.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0301_50 : EventPlot {

	protected override IEnumerator PlaySub() {
		print ("begin EventPlot_0301_50");
		
		yield return StartCoroutine( FadeIn() );
		
		// キャスト準備
		EventCast eiki = CreateCast ( CharType.Eiki );
		
		// 立ち絵をセット
		eiki.SetPosition ( EventCast.Alignment.Outside_Right );
		
		// 立ち絵登場
		eiki.MoveTo( EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack );
		yield return StartCoroutine( Wait( 1.0f ) );
		
		// ウィンドウを出現させ、オートで進行させる
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		
		// 字幕を表示
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("貴方の真にあるべき姿、この鏡が映し出します！");
		yield return StartCoroutine( WaitSubtitle( 11.0f / 15.0f) );
		
		yield return StartCoroutine( Wait( 0.5f ) );
		yield return StartCoroutine( FadeOut() );
		
		print ("end EventPlot_0301_50");
		Clean();
	}
}
