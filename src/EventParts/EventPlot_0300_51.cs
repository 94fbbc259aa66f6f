/*
 * Plays a one-line scene for Hatate: she slides from Outside_Right to Center, the window opens,
 * she speaks once, and the scene pauses before fading out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0300_51 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print( "begin " + this.GetType().Name );
		yield return StartCoroutine( FadeIn() );

		#region キャスト作成
		EventCast hatate = CreateCast(CharType.Hatate);
		#endregion
		#region キャスト配置
		hatate.SetPosition(EventCast.Alignment.Outside_Right);
		#endregion
		#region キャスト移動
		hatate.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		#endregion

		#region イベント開始
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("天狗の速さは幻想郷一よ！", 4.0f / 60);
		// 24.0f / 60 evaluates to 0.4, a longer wait than the 0.2 used for the shorter one-line
		// scene.
		yield return StartCoroutine( WaitSubtitle( 24.0f / 60) );
		yield return StartCoroutine( Wait( 0.5f ) );
		#endregion

		yield return StartCoroutine( FadeOut() );
		print( "end " + this.GetType().Name );
		Clean();
		yield break;
	}
}
