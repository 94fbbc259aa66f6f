/*
 * Plays a post-battle exchange between Reimu and Eiki, then announces and grants a power gauge
 * increase. Unlike the unlock scenes, the grant has no SaveData check, so it is applied every time
 * the scene plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0301_00 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print( "begin " + this.GetType().Name );
		yield return StartCoroutine( FadeIn() );

		#region キャスト作成
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast eiki = CreateCast(CharType.Eiki);
		#endregion
		#region キャスト配置
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		// Both casts start at Outside_Left. Eiki then crosses to Mid_Right while Reimu stops at
		// Mid_Left.
		eiki.SetPosition(EventCast.Alignment.Outside_Left);
		#endregion
		#region キャスト移動
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		eiki.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		#endregion

		#region イベント開始
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		#region SEQ_001
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("どう？", 4.0f / 60);
		// 6.0f / 60 evaluates to 0.1, the shortest nonzero wait in this scene, for a one-word
		// line.
		yield return StartCoroutine( WaitSubtitle( 6.0f / 60) );
		MoveToTop(eiki);
		PrintSubtitleWithSpeed("なかなか興味深いですね。\n私としては、競技というのはこういったキチンとルールが決まっているもののほうが好みではあります。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 2.03f ) );
		MoveToTop(eiki);
		PrintSubtitleWithSpeed("ルールが曖昧では、キチンと判定を下すのが難しいですから、そのあたりが整備されているのは高評価です。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.63f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("どこまでも白黒ハッキリするのが好きなのねえ…。\nそこまで徹底してると、清々しいわ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 84.0f / 60) );
		MoveToTop(eiki);
		PrintSubtitleWithSpeed("お褒めにあずかり恐縮です。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.43f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("別に褒めているわけじゃないんだけどね…。\nま、いいか…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.97f ) );
		#endregion
		#region SEQ_002
		PlaySE(EventSE.Good);
		SystemMessage("味方のパワーゲージが3上昇した！");
		yield return StartCoroutine( WaitSubtitle( 0.0f ) );
		// The 3.0f matches the 3 in the message. The call comes after the message's wait, so the
		// gauge changes only once that wait resumes.
		AddSpecaPower(0, 3.0f);
		yield return StartCoroutine( Wait( 0.5f ) );
		#endregion

		yield return StartCoroutine( FadeOut() );
		#endregion

		print( "end " + this.GetType().Name );
		Clean();
		yield break;
	}
}
