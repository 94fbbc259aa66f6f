/*
 * Plays a short scripted scene between two casts. It fades in, slides both casts in from opposite
 * edges and runs five lines of dialogue in turn. It then announces and applies a speed buff to
 * each side before fading out and cleaning up. Each step is an awaited coroutine, so every line
 * and announcement finishes before the next begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0300_04 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print( "begin " + this.GetType().Name );
		yield return StartCoroutine( FadeIn() );

		#region キャスト作成
		EventCast marisa = CreateCast(CharType.Marisa);
		EventCast hatate = CreateCast(CharType.Hatate);
		#endregion
		#region キャスト配置
		marisa.SetPosition(EventCast.Alignment.Outside_Left);
		hatate.SetPosition(EventCast.Alignment.Outside_Right);
		#endregion
		#region キャスト移動
		marisa.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		hatate.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		// One second matches the 1.0 duration of both MoveTo calls, so both casts reach their
		// slots before the window opens.
		yield return StartCoroutine(Wait(1.0f));
		#endregion

		#region イベント開始
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		#region SEQ_001
		MoveToTop(marisa);
		PrintSubtitleWithSpeed( "あまり見ない顔だな。\nお前さんも天狗の仲間か？", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 48.0f / 60) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed( "そうよ。\nあなたもわたしの新聞取ってもらえる？", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 48.0f / 60) );
		MoveToTop(marisa);
		PrintSubtitleWithSpeed( "押し売りはお断りだぜ。\nどうしても取ってほしけりゃ、わたしにスピードで勝つことだな！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.43f ) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed( "ホントに？\nならちょっと本気だそうかしら。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.73f ) );
		MoveToTop(marisa);
		PrintSubtitleWithSpeed( "望むところだ！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.23f ) );
		PlaySE(EventSE.Good);
		SystemMessage("霧雨魔理沙の移動速度が上昇した！");
		yield return StartCoroutine( WaitSubtitle( 0.0f ) );
		// Runs only after the announcement's wait resumes. This overload takes a character type
		// and the one below takes a party slot, and both are given the same 3 and 25 values.
		AddBuff(CharType.Marisa, BuffEffect.Type.SpeedBonus, 3.0f, 25.0f);
		#endregion
		#region SEQ_002
		PlaySE(EventSE.Good);
		SystemMessage("姫海棠はたての移動速度が上昇した！");
		yield return StartCoroutine( WaitSubtitle( 0.0f ) );
		AddBuff(BuffTarget.EnemyParty1, BuffEffect.Type.SpeedBonus, 3.0f, 25.0f);
		yield return StartCoroutine( Wait( 0.5f ) );
		#endregion

		yield return StartCoroutine( FadeOut() );
		#endregion

		print( "end " + this.GetType().Name );
		Clean();
		yield break;
	}
}
