/*
 * Plays a short two-character scene as a coroutine and then applies a timed penalty to one
 * character. PlaySub runs strictly in sequence: fade in, slide both portraits in from off-screen,
 * open the auto-advancing window, show each line after raising its speaker with MoveToTop,
 * announce the penalty, call AddBuff, then fade out and Clean. Each step yields on the coroutine
 * it starts, so the next step begins only after the previous one ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class EventPlot_0301_01 : EventPlot {

	protected override IEnumerator PlaySub() {
		print ("begin EventPlot_0301_01");
		
		yield return StartCoroutine( FadeIn() );
		
		// キャスト準備
		EventCast youmu = CreateCast ( CharType.Youmu );
		EventCast komachi = CreateCast ( CharType.Komachi );
		
		// 立ち絵をセット
		youmu.SetPosition ( EventCast.Alignment.Outside_Left );
		komachi.SetPosition ( EventCast.Alignment.Outside_Right );
		
		// 立ち絵登場
		youmu.MoveTo( EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack  );
		komachi.MoveTo( EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack );
		// This wait equals the 1.0f duration of both MoveTo tweens, which run at the same time, so
		// the window opens after both portraits have finished moving.
		yield return StartCoroutine( Wait( 1.0f ) );
		
		// ウィンドウを出現させ、オートで進行させる
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		
		// 字幕を表示
		MoveToTop ( youmu );
		PrintSubtitleWithSpeed("じ～…。");
		// Every WaitSubtitle argument here is a quotient over 15.0f; for example, 14.0f / 15.0f is
		// about 0.933f.
		yield return StartCoroutine( WaitSubtitle( 1.9f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("ん？なんだい、お嬢ちゃん。\nこの鎌に興味があるのかい？");
		yield return StartCoroutine( WaitSubtitle( 14.0f / 15.0f) );
		
		MoveToTop ( youmu );
		PrintSubtitleWithSpeed("ええ…この前はよく見てなかったけど、ずいぶん大きな鎌だなあ、と思って。");
		yield return StartCoroutine( WaitSubtitle( 17.5f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("ははは、でも実はコイツは刃はついてないのさ。\n"
		+ "あくまでも「死神っぽさ」を演出するために、適当に作った、いわば模造鎌なんだよ。");
		yield return StartCoroutine( WaitSubtitle( 31.5f / 15.0f) );
		
		MoveToTop ( youmu );
		PrintSubtitleWithSpeed("え、そうなんですか！？");
		yield return StartCoroutine( WaitSubtitle( 5.5f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("一応、得物として使うことはできるけどね。\n実際には刃物としてはあまり役に立たないよ。");
		yield return StartCoroutine( WaitSubtitle( 21.5f / 15.0f) );
		
		MoveToTop ( youmu );
		PrintSubtitleWithSpeed("そうなんですか…。\nガッカリ…。");
		yield return StartCoroutine( WaitSubtitle( 8.5f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("…？\n武器マニアなのか…？");
		yield return StartCoroutine( WaitSubtitle( 7.0f / 15.0f) );
		
		PlaySE( EventSE.Bad );
		SystemMessage("魂魄妖夢の射程が低下した！");
		yield return StartCoroutine( WaitSubtitle( 0 ) );
		// AddBuff comes after the message wait, so RangeBonus -3.0f (last argument 20.0f) is
		// applied only once WaitSubtitle(0) has returned.
		AddBuff( CharType.Youmu, BuffEffect.Type.RangeBonus, -3.0f, 20.0f );
		
		yield return StartCoroutine( Wait( 0.5f ) );
		yield return StartCoroutine( FadeOut() );
		print ("end EventPlot_0301_01");
		Clean();
	}
}
