/*
 * Plays a one-line scene with the same steps as EventPlot_0301_50, with a different speaker and
 * line: entrance to Center, auto window, one subtitle, then pause, fade-out and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0301_51 : EventPlot {

	protected override IEnumerator PlaySub() {
		print ("begin EventPlot_0301_51");
		
		yield return StartCoroutine( FadeIn() );
		
		// キャスト準備
		EventCast komachi = CreateCast ( CharType.Komachi );
		
		// 立ち絵をセット
		komachi.SetPosition ( EventCast.Alignment.Outside_Right );
		
		// 立ち絵登場
		komachi.MoveTo( EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack );
		yield return StartCoroutine( Wait( 1.0f ) );
		
		// ウィンドウを出現させ、オートで進行させる
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		
		// 字幕を表示
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("アンタの負けだよ！");
		// 4.5f / 15.0f is 0.3f, shorter than the 11.0f / 15.0f (about 0.733f) used for the single
		// line in EventPlot_0301_50.
		yield return StartCoroutine( WaitSubtitle( 4.5f / 15.0f) );

		yield return StartCoroutine( Wait( 0.5f ) );
		yield return StartCoroutine( FadeOut() );
		
		print ("end EventPlot_0301_51");
		Clean();
	}
}
