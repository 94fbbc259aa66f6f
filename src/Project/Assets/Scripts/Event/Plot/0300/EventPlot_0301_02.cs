/*
 * Plays a two-character scene in which one speaker leaves partway through, then gives that same
 * character one bonus and one penalty. It follows the same order of steps as the other plot
 * events: fade in, entrance, auto window, subtitles with the speaker raised, announcements and
 * fade-out. Each yielded coroutine finishes before the next step starts.
 */
using UnityEngine;
using System.Collections;
using System;

public class EventPlot_0301_02 : EventPlot {

	protected override IEnumerator PlaySub() {
		print ("begin EventPlot_0301_02");
		
		yield return StartCoroutine( FadeIn() );
		
		// キャスト準備
		EventCast ayaya = CreateCast ( CharType.Ayaya );
		EventCast eiki = CreateCast ( CharType.Eiki );
		
		// 立ち絵をセット
		ayaya.SetPosition ( EventCast.Alignment.Outside_Left );
		eiki.SetPosition ( EventCast.Alignment.Outside_Right );
		
		// 立ち絵登場
		ayaya.MoveTo( EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack  );
		eiki.MoveTo( EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack );
		yield return StartCoroutine( Wait( 1.0f ) );
		
		// ウィンドウを出現させ、オートで進行させる
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		
		// 字幕を表示
		MoveToTop ( ayaya );
		PrintSubtitleWithSpeed("閻魔様、ちょっとよろしいですか？");
		yield return StartCoroutine( WaitSubtitle( 8.0f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("なんでしょう？");
		yield return StartCoroutine( WaitSubtitle( 3.5f / 15.0f) );
		
		MoveToTop ( ayaya );
		PrintSubtitleWithSpeed("いえね、今回ここへ来られたのは、この新ルールの他になにか本題があるらしいじゃないですか。");
		yield return StartCoroutine( WaitSubtitle( 22.0f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("ええ、そうですね。");
		yield return StartCoroutine( WaitSubtitle( 4.5f / 15.0f) );
		
		MoveToTop ( ayaya );
		PrintSubtitleWithSpeed("よろしければ、それをコッソリ私に先に教えていただけませんか？\n"
		+ "はたてを出し抜いて記事にしたいので…。");
		yield return StartCoroutine( WaitSubtitle( 25.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("ダメです。\nそういうアンフェアなことは許しません。");
		yield return StartCoroutine( WaitSubtitle( 13.0f / 15.0f) );
		
		MoveToTop ( ayaya );
		PrintSubtitleWithSpeed("え～…そこをなんとか…。");
		yield return StartCoroutine( WaitSubtitle( 6.0f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("それより、あなたもウワサもこちらまでいろいろ届いてきますよ。"
		+ "なんでも、不法取材に、捏造記事に、新聞購読の強制勧誘…その他にも…。");
		yield return StartCoroutine( WaitSubtitle( 32.0f / 15.0f) );
		
		MoveToTop ( ayaya );
		PrintSubtitleWithSpeed("（ヤ、ヤバい…）\nす、すみません！これで失礼します！");
		yield return StartCoroutine( WaitSubtitle( 13.5f / 15.0f) );
		// The exit tween lasts 0.5f but the Wait after it is 1.0f, so the remaining speaker's
		// final line starts after the portrait has left and a further pause has passed.
		ayaya.MoveTo( EventCast.Alignment.Outside_Left, 0.5f, iTween.EaseType.easeOutBack  );
		
		yield return StartCoroutine( Wait( 1.0f ) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("あ、待ちなさい！\n"
		+ "まだ話は終わってませんよ！");
		yield return StartCoroutine( WaitSubtitle( 11.5f / 15.0f) );
		
		
		// Each announcement runs sound, message and WaitSubtitle(0) before its own AddBuff, so the
		// player sees the message before the change is applied.
		PlaySE( EventSE.Good );
		SystemMessage("射命丸文の移動速度が上昇した！");
		yield return StartCoroutine( WaitSubtitle( 0 ) );
		// SpeedBonus +3.0f on CharType.Ayaya, with 20.0f as the last argument, the same as the
		// penalty below.
		AddBuff( CharType.Ayaya, BuffEffect.Type.SpeedBonus, 3.0f, 20.0f );
		
		PlaySE( EventSE.Bad );
		SystemMessage("射命丸文の攻撃力が大幅に低下した！");
		yield return StartCoroutine( WaitSubtitle( 0 ) );
		// AttackBonus -100.0f on the same character is a separate buff with its own announcement,
		// not folded into the speed change.
		AddBuff( CharType.Ayaya, BuffEffect.Type.AttackBonus, -100.0f, 20.0f );
		
		yield return StartCoroutine( Wait( 0.5f ) );
		yield return StartCoroutine( FadeOut() );
		print ("end EventPlot_0301_02");
		Clean();
	}
}
