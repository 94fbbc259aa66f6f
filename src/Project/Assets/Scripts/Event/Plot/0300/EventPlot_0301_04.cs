/*
 * Plays the main story scene and then grants unlocks that are recorded in SaveData. Five casts are
 * created at the start, but only three enter at first. The other two stay off-screen right until
 * one speaker leaves and another moves left to make room. After the dialogue, four independent
 * blocks each check SaveData; only when an item is not yet held does a block play the unlock
 * sound, show a message, wait, and then record the unlock. On a replay, only the announcements not
 * yet earned are shown, and each unlock is recorded only after its message wait returns.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0301_04 : EventPlot {

	protected override IEnumerator PlaySub() {
		print ("begin EventPlot_0301_04");
		
		yield return StartCoroutine( FadeIn() );
		
		// キャスト準備
		EventCast reimu = CreateCast ( CharType.Reimu );
		EventCast eiki = CreateCast ( CharType.Eiki );
		EventCast komachi = CreateCast ( CharType.Komachi );
		
		// Created now but held off-screen until the second half, where they take the place of the
		// departing speaker. This keeps all cast setup in one spot before any portrait moves.
		EventCast ayaya = CreateCast ( CharType.Ayaya );
		EventCast hatate = CreateCast ( CharType.Hatate );
		
		// 立ち絵をセット
		reimu.SetPosition ( EventCast.Alignment.Outside_Left );
		eiki.SetPosition ( EventCast.Alignment.Outside_Right );
		// Komachi, Ayaya and Hatate share Eiki's Outside_Right start; only the casts given a
		// MoveTo below leave that position at this point.
		komachi.SetPosition ( EventCast.Alignment.Outside_Right );
		
		ayaya.SetPosition ( EventCast.Alignment.Outside_Right );
		hatate.SetPosition ( EventCast.Alignment.Outside_Right );
		
		// 立ち絵登場
		reimu.MoveTo( EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack  );
		eiki.MoveTo( EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack );
		// Three portraits go to Mid_Left, Mid_Right and Right, all tweening for 1.0f in parallel,
		// so the single 1.0f wait below covers all of them.
		komachi.MoveTo( EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack );
		yield return StartCoroutine( Wait( 1.0f ) );
		
		// ウィンドウを出現させ、オートで進行させる
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		
		// 字幕を表示
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("ありがとうございます。\n"
		+ "おかげさまで大筋は把握することができました。");
		yield return StartCoroutine( WaitSubtitle( 17.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("まだ改善すべき点はあるとおもいますが、"
		+ "今後もこの方式でのバトルは大いに振興していくべきでしょう。");
		yield return StartCoroutine( WaitSubtitle( 24.0f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("んじゃ、とりあえずお役御免てことでいいかしら？");
		yield return StartCoroutine( WaitSubtitle( 11.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("いいえ、来た時にも申し上げましたが、今日は貴方にお願いがあるのです。\n"
		+ "有り体に言えば、異変の調査です。");
		yield return StartCoroutine( WaitSubtitle( 26.0f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("え～！？\n"
		+ "また～！？");
		yield return StartCoroutine( WaitSubtitle( 5.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("と言いましても、まだそれ自体が異変かどうかはわからないのですが…"
		+ "そこも含めてもお願いしたいのです。");
		yield return StartCoroutine( WaitSubtitle( 24.5f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("いったい何が起きてるっていうのよ。");
		yield return StartCoroutine( WaitSubtitle( 8.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("実は…どうやら、誰かが「蓬莱の薬」を"
		+ "作ろうとしているらしいのです。");
		yield return StartCoroutine( WaitSubtitle( 16.5f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("「蓬莱の薬」って、不老不死になるっていうアレ？");
		yield return StartCoroutine( WaitSubtitle( 11.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("ええ、その通りです。\n"
		+ "不老不死の存在というのは、あまりにも多くなると、"
		+ "地上にも、地獄の運営にも影響を及ぼしかねません。");
		yield return StartCoroutine( WaitSubtitle( 30.0f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("すでにいる不老不死の存在に関してはともかく、"
		+ "コレ以上の増加、さらに言えば、ちまたに不老不死の人間で"
		+ "溢れ返るような自体になってしまうと…。");
		yield return StartCoroutine( WaitSubtitle( 34.0f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("あたいが運ぶ魂がなくなってサボり放題！");
		yield return StartCoroutine( WaitSubtitle( 9.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("小町！");
		yield return StartCoroutine( WaitSubtitle( 1.5f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("やだなあ、四季様、冗談ですよ、冗談。\n"
		+ "あたいも、運んでく魂からいろいろ話を聞くのは楽しみですから、"
		+ "それがなくなるのは困りますよ。");
		yield return StartCoroutine( WaitSubtitle( 32.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("とまあ、そんなミクロな視点はともかく"
		+ "、幻想郷全体にとっても一大事であることは理解してもらえたと思います。");
		yield return StartCoroutine( WaitSubtitle( 26.0f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("で、どこの誰がそんな物作ろうとしているっていうの？\n"
		+ "…って言っといてなんだけど、わたしが知るかぎり容疑者は一人だけなんだけど。");
		yield return StartCoroutine( WaitSubtitle( 32.0f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("はい。\n"
		+ "ご想像の通り、八意永琳しかありえませんね。");
		yield return StartCoroutine( WaitSubtitle( 13.0f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("そこまでわかってるなら、自分で行けばいいじゃない。");
		yield return StartCoroutine( WaitSubtitle( 12.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("そうしたいのはやまやまですが、是非曲直庁の公務が多忙なんですよ。"
		+ "落ち着いたらわたしも向かいますから、先に調査をお願いしたいのです。");
		yield return StartCoroutine( WaitSubtitle( 32.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("代わりと言ってはなんですが、小町をわたしの代理としてお貸しします。");
		yield return StartCoroutine( WaitSubtitle( 16.5f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("よろしく！");
		yield return StartCoroutine( WaitSubtitle( 2.5f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("はあ…。\n"
		+ "とりあえず、まだ何も起きてはいないってことね。");
		yield return StartCoroutine( WaitSubtitle( 14.5f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("面倒だけど、永遠亭へ行って永琳と話せばいいのね？\n"
		+ "そのあと面倒事になったら、収拾はあなたがつけてくれるんでしょうね？");
		yield return StartCoroutine( WaitSubtitle( 29.5f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("もちろん、調査の結果、捨て置けない事態であると判明したならば、"
		+ "わたし自らが対処いたします。");
		yield return StartCoroutine( WaitSubtitle( 22.5f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("そういうことならまあ…。");
		yield return StartCoroutine( WaitSubtitle( 6.0f / 15.0f) );
		
		MoveToTop ( eiki );
		PrintSubtitleWithSpeed("ではわたしは戻ります。\n"
		+ "あとは頼みましたよ、小町。");
		yield return StartCoroutine( WaitSubtitle( 13.0f / 15.0f) );
		
		MoveToTop ( komachi );
		PrintSubtitleWithSpeed("は～い、四季様。");
		yield return StartCoroutine( WaitSubtitle( 4.0f / 15.0f) );
		
		
		// Eiki returns to Outside_Right while Komachi shifts to Left. This frees Mid_Right and
		// Right for the two casts entering next. All four tweens start together and share the 1.0f
		// wait.
		eiki.MoveTo( EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack  );
		komachi.MoveTo( EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack  );
		 
		// 代わりにゾロゾロ登場する射命丸文と姫海棠はたての図
		ayaya.MoveTo( EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack );
		hatate.MoveTo( EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack );
		yield return StartCoroutine( Wait( 1.0f ) );
		
		MoveToTop ( ayaya );
		PrintSubtitleWithSpeed("霊夢さん！\n"
		+ "わたし達も同行させてもらいますね！");
		yield return StartCoroutine( WaitSubtitle( 12.0f / 15.0f) );
		
		MoveToTop ( hatate );
		PrintSubtitleWithSpeed("イヤだって言ってもついていくからね！");
		yield return StartCoroutine( WaitSubtitle( 9.0f / 15.0f) );
		
		MoveToTop ( reimu );
		PrintSubtitleWithSpeed("勝手にしなさいよ。\n"
		+ "見えないところでコソコソされるよりはマシだわ…。");
		yield return StartCoroutine( WaitSubtitle( 17.5f / 15.0f) );
		
		
		// 陰陽玉「機先」解禁
		if( ! SaveData.HasOnmyoPartsYIN( 3 ) ) {
			
			// Runs only while SaveData reports YIN part 3 as not held. ObtainOnmyoPartsYIN is
			// called after the message wait, so the part is recorded only once that wait has
			// returned.
			PlaySE( EventSE.Unlock );
			SystemMessage("陰陽玉_陰　黄幡「機先」が使用可能になりました。");
			yield return StartCoroutine( WaitSubtitle( 0 ) );
			
			SaveData.ObtainOnmyoPartsYIN( 3 );
		}
		
		// 陰陽玉「恢癒」解禁
		if( ! SaveData.HasOnmyoPartsYAN( 9 ) ) {
			
			// Same pattern for YAN part 9. The YIN and YAN checks are separate calls with separate
			// numbers, so each part is tracked on its own.
			PlaySE( EventSE.Unlock );
			SystemMessage("陰陽玉_陽　貴人「恢癒」が使用可能になりました。");
			yield return StartCoroutine( WaitSubtitle( 0 ) );
			
			SaveData.ObtainOnmyoPartsYAN( 9 );
		}
		
		// 小町解禁
		if( ! SaveData.IsCharUnlocked( CharType.Komachi ) ) {
			
			// Depends only on IsCharUnlocked, not on the blocks above, so a save that already
			// holds both parts still gets this unlock if the character is missing.
			PlaySE( EventSE.Unlock );
			SystemMessage("小野塚小町が使用可能になりました。");
			yield return StartCoroutine( WaitSubtitle( 0 ) );
			
			SaveData.UnlockChar( CharType.Komachi );
		}

		// 次のシナリオ解禁
		if( ! SaveData.IsScenarioUnlocked( 3, 2 ) ) {
			
			// The arguments (3, 2) appear in both IsScenarioUnlocked and UnlockScenario, and the
			// message is a separate literal. Changing the target scenario means editing all three.
			PlaySE( EventSE.Unlock );
			SystemMessage("Chapter4-3がアンロックされました。");
			yield return StartCoroutine( WaitSubtitle( 0 ) );
			
			SaveData.UnlockScenario( 3, 2 );
		}
		
		// Runs whether or not any unlock block fired, so a replay with everything already unlocked
		// goes straight from the last line to the fade-out.
		yield return StartCoroutine( Wait( 0.5f ) );
		yield return StartCoroutine( FadeOut() );
		
		print ("end EventPlot_0301_04");
		Clean();
	}
}
