/*
 * Plays a one-line scene in which Ayaya slides from Outside_Right to Center, speaks once after the
 * window opens, pauses and fades out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0300_50 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print( "begin " + this.GetType().Name );
		yield return StartCoroutine( FadeIn() );

		#region キャスト作成
		EventCast ayaya = CreateCast(CharType.Ayaya);
		#endregion
		#region キャスト配置
		ayaya.SetPosition(EventCast.Alignment.Outside_Right);
		#endregion
		#region キャスト移動
		ayaya.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		#endregion

		#region イベント開始
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("吹き飛べ～！", 4.0f / 60);
		// 12.0f / 60 evaluates to 0.2 for this short line, and a separate half-second Wait follows
		// it.
		yield return StartCoroutine( WaitSubtitle( 12.0f / 60) );
		yield return StartCoroutine( Wait( 0.5f ) );
		#endregion

		yield return StartCoroutine( FadeOut() );
		print( "end " + this.GetType().Name );
		Clean();
		yield break;
	}
}
