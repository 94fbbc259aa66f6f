/*
 * Plays a scene in which two pairs of characters trade places on the right side of the stage while
 * Reimu stays at Mid_Left throughout. All five casts are created and placed off-screen right at
 * the start. Ayaya and Hatate enter first, leave when Eiki and Komachi arrive, and come back after
 * those two leave. Every swap starts all its tweens together and then waits 1.0f, the tween
 * duration, before the next subtitle. No buffs or unlocks are applied; the scene ends with the
 * usual pause, fade-out and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0301_10 : EventPlot {
	
	protected override IEnumerator PlaySub() {
		print ("begin EventPlot_0301_10");
		
		yield return StartCoroutine( FadeIn() );
		
		// キャスト準備
		EventCast reimu = CreateCast ( CharType.Reimu );
		EventCast ayaya = CreateCast ( CharType.Ayaya );
		EventCast hatate = CreateCast ( CharType.Hatate );
		EventCast eiki = CreateCast ( CharType.Eiki );
		EventCast komachi = CreateCast ( CharType.Komachi );
		
		// 立ち絵をセット
		reimu.SetPosition ( EventCast.Alignment.Outside_Left );
		ayaya.SetPosition ( EventCast.Alignment.Outside_Right );
		hatate.SetPosition ( EventCast.Alignment.Outside_Right );
		eiki.SetPosition ( EventCast.Alignment.Outside_Right );
		komachi.SetPosition ( EventCast.Alignment.Outside_Right );
		
		// 立ち絵登場
		reimu.MoveTo( EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack  );
		ayaya.MoveTo( EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack );
		hatate.MoveTo( EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack );
		// Only three portraits move in here; Eiki and Komachi stay at Outside_Right until after
		// Reimu's first line.
		yield return StartCoroutine( Wait( 1.0f ) );
		
		// ウィンドウを出現させ、オートで進行させる
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );

		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("あんたは…四季映姫じゃない、それと死神。");
		yield return StartCoroutine( WaitSubtitle( 10.0f / 15.0f) );
		
		// Four tweens start together: the two casts on stage go back to Outside_Right while the
		// two newcomers take the same Mid_Right and Right slots. The 1.0f wait covers the whole
		// swap.
		ayaya.MoveTo( EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack  );
		hatate.MoveTo( EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack  );
		
		eiki.MoveTo( EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack );
		komachi.MoveTo( EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack );
		yield return StartCoroutine( Wait( 1.0f ) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("小野塚だよ、お久しぶりだねぇ。");
		yield return StartCoroutine( WaitSubtitle( 7.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("こんにちは。\n"
		+ "今日は貴方にお願いがあって来たのですが…その前に。");
		yield return StartCoroutine( WaitSubtitle( 16.5f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("その前に？");
		yield return StartCoroutine( WaitSubtitle( 2.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("なにやら最近、八雲紫提唱の新ルールとやらが流行っているらしいじゃないですか。");
		yield return StartCoroutine( WaitSubtitle( 19.0f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("幻想郷担当の裁判長として、それについて無関心でいるわけにはいきません。\n"
		+ "なので、体験しに参りました。");
		yield return StartCoroutine( WaitSubtitle( 25.5f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("え～！？\n"
		+ "いまこの天狗達に説明し終わったところなのよ？\n"
		+ "なんでこうタイミング悪いのよ！");
		yield return StartCoroutine( WaitSubtitle( 22.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("それは失礼。\n"
		+ "しかし、私もなかなか地上まで来る機会もないので"
		+ "、そこを曲げてお願い致します。");
		yield return StartCoroutine( WaitSubtitle( 23.0f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("あたいからも頼むよ。\n"
		+ "だいたい、こんな感じの議論続けても、四季様に勝てる見込みないだろ？");
		yield return StartCoroutine( WaitSubtitle( 22.5f / 15.0f) );
		
		// Komachi speaks twice in a row, and each line still gets its own MoveToTop and its own
		// wait.
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("とっとと終わらせたほうがお互いの為だと、"
		+ "あたいは思うけどねぇ。");
		yield return StartCoroutine( WaitSubtitle( 15.5f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("あー、もうわかったわよ！");
		yield return StartCoroutine( WaitSubtitle( 6.0f / 15.0f) );
		
		// Reverses the earlier swap: Eiki and Komachi return to Outside_Right, and Ayaya and
		// Hatate take Mid_Right and Right again without any new SetPosition call.
		eiki.MoveTo( EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack  );
		komachi.MoveTo( EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack  );
		 
		// 代わりにゾロゾロ登場する射命丸文と姫海棠はたての図
		ayaya.MoveTo( EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack );
		hatate.MoveTo( EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack );
		yield return StartCoroutine( Wait( 1.0f ) );
		

		MoveToTop ( ayaya );
		PrintSubtitleWithSpeed("霊夢さん！\n"
		+ "私達も手伝いますよ！");
		yield return StartCoroutine( WaitSubtitle( 8.5f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("なによ、アンタら帰ったんじゃないの？");
		yield return StartCoroutine( WaitSubtitle( 9.0f / 15.0f) );
		
		MoveToTop ( hatate );
		PrintSubtitleWithSpeed("だって、閻魔様がわざわざ地上に来たのよ？\n"
		+ "大スクープの匂いがプンプンするじゃない！");
		yield return StartCoroutine( WaitSubtitle( 21.0f / 15.0f) );
		
		MoveToTop ( ayaya );
		PrintSubtitleWithSpeed("その通り！\n"
		+ "これは密着取材せざるを得ませんよ！");
		yield return StartCoroutine( WaitSubtitle( 12.0f / 15.0f) );
		
		MoveToTop ( hatate );
		PrintSubtitleWithSpeed("さ、早くはじめましょう！");
		yield return StartCoroutine( WaitSubtitle( 6.0f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("はあ…ホント損な役回りよね、"
		+ "博麗の巫女って…。");
		yield return StartCoroutine( WaitSubtitle( 11.5f / 15.0f) );
		
		// Ends without any SaveData or AddBuff calls, unlike EventPlot_0301_04, so replaying this
		// scene changes no saved or buffed state.
		yield return StartCoroutine( Wait( 0.5f ) );
		yield return StartCoroutine( FadeOut() );
		
		print ("end EventPlot_0301_10");
		Clean();
	}
}
