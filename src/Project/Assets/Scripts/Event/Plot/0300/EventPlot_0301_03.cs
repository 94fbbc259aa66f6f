/*
 * Plays a short two-character exchange and ends by raising one character's intellect through
 * AddBuff. The steps run one after another as yielded coroutines: fade in, portraits slide in from
 * opposite off-screen sides, the window opens in auto mode, four lines alternate between the
 * speakers, then the reward is announced and applied before the fade-out and Clean.
 */
using UnityEngine;
using System.Collections;
using System;

public class EventPlot_0301_03 : EventPlot {

	protected override IEnumerator PlaySub() {
		print ("begin EventPlot_0301_03");
		
		yield return StartCoroutine( FadeIn() );
		
		// キャスト準備
		EventCast hatate = CreateCast ( CharType.Hatate );
		EventCast komachi = CreateCast ( CharType.Komachi );
		
		// 立ち絵をセット
		hatate.SetPosition ( EventCast.Alignment.Outside_Left );
		komachi.SetPosition ( EventCast.Alignment.Outside_Right );
		
		// 立ち絵登場
		hatate.MoveTo( EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack  );
		komachi.MoveTo( EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack );
		yield return StartCoroutine( Wait( 1.0f ) );
		
		// ウィンドウを出現させ、オートで進行させる
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		
		// 字幕を表示
		MoveToTop ( hatate );
		PrintSubtitleWithSpeed("はじめまして、死神さん。");
		yield return StartCoroutine( WaitSubtitle( 6.0f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("ああ、はじめまして。\n"
		+ "普段あまりこっちにはこないから、天狗にお目にかかるのも久しぶりだよ。");
		yield return StartCoroutine( WaitSubtitle( 23.0f / 15.0f) );
		
		MoveToTop ( hatate );
		PrintSubtitleWithSpeed("ぜひ今度取材させてもらえるかしら？\n"
		+ "死後の霊魂がどうなるか…結構みんな興味あるはずだから、いい記事になると思うのよ。");
		yield return StartCoroutine( WaitSubtitle( 29.5f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("別にいいよ。\n"
		+ "サボりの良い口実になるしね！");
		yield return StartCoroutine( WaitSubtitle( 11.0f / 15.0f) );

		PlaySE( EventSE.Good );
		SystemMessage("姫海棠はたての知力が上昇した！");
		yield return StartCoroutine( WaitSubtitle( 0 ) );
		// IntellectBonus +50.0f with 30.0f as the last argument, where the other buffs in these
		// events pass 20.0f.
		AddBuff( CharType.Hatate, BuffEffect.Type.IntellectBonus, 50.0f, 30.0f );
		
		yield return StartCoroutine( Wait( 0.5f ) );
		yield return StartCoroutine( FadeOut() );
		print ("end EventPlot_0301_03");
		Clean();
	}
}
