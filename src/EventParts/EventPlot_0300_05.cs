/*
 * Plays the scene after a battle, in which four casts slide in and a short exchange leads to
 * granting up to three onmyo parts. A longer dialogue follows, during which Yukari moves aside,
 * and then up to two characters and one scenario are unlocked before the fade out. Every grant
 * checks SaveData first, so on replay anything already held gets no sound, no message and no
 * second grant call. Each announcement's wait comes before the matching SaveData call, so the save
 * changes only once that wait resumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0300_05 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print( "begin " + this.GetType().Name );
		yield return StartCoroutine( FadeIn() );

		#region キャスト作成
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast yukari = CreateCast(CharType.Yukari);
		EventCast ayaya = CreateCast(CharType.Ayaya);
		EventCast hatate = CreateCast(CharType.Hatate);
		#endregion
		#region キャスト配置
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		// Two casts share each off-screen start, and the MoveTo targets below spread them into
		// four distinct slots.
		yukari.SetPosition(EventCast.Alignment.Outside_Left);
		ayaya.SetPosition(EventCast.Alignment.Outside_Right);
		hatate.SetPosition(EventCast.Alignment.Outside_Right);
		#endregion
		#region キャスト移動
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		yukari.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		ayaya.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		hatate.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		#endregion

		#region イベント開始
		yield return StartCoroutine( AutoOpenWindow( 0.5f ) );
		#region SEQ_001
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("お疲れ様、いまのバトルで陰陽玉の効果が増えたみたいよ？。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.93f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("そうなの？どれどれ…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.37f ) );
		yield return StartCoroutine( Wait( 0.5f ) );
		#endregion

		// Each block announces and grants one part only if it is not yet owned. In order these are
		// YIN index 1, YIN index 2 and YAN index 1.
		if (!SaveData.HasOnmyoPartsYIN(1))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陰　歳刑「堅牢」が使用可能になりました。");
			yield return StartCoroutine( WaitSubtitle( 0.0f ) );
			SaveData.ObtainOnmyoPartsYIN(1);
		}
		if (!SaveData.HasOnmyoPartsYIN(2))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陰　太陰「叡智」が使用可能になりました。");
			yield return StartCoroutine( WaitSubtitle( 0.0f ) );
			SaveData.ObtainOnmyoPartsYIN(2);
		}
		if (!SaveData.HasOnmyoPartsYAN(1))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陽　大将軍「三宝荒神」が使用可能になりました。");
			yield return StartCoroutine( WaitSubtitle( 0.0f ) );
			SaveData.ObtainOnmyoPartsYAN(1);
		}

		yield return StartCoroutine( Wait( 0.5f ) );

		#region SEQ_002
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("なんか結構増えたわね。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.37f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("効果はまだいろいろ封じておいたから、そのうち使えるようになるわよ。", 4.0f / 60);
		// Waits appear both as fractions and as plain decimals; 66.0f / 60 evaluates to 1.1, the
		// same kind of value as the 1.2 and 1.47 used nearby.
		yield return StartCoroutine( WaitSubtitle( 66.0f / 60) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("がんばってコンプリート目指してね♪", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.57f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("うーん…釈然としないけど、役には立ちそうだからとりあえずもらっておくわ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.2f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("喜んでもらえて嬉しいわ～。\nそれじゃ、わたしは一眠りしてくるわ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 66.0f / 60) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("なによ、もう冬眠なの？\n藍が泣いてたわよ。「紫様が全然仕事してくれないんです…」って。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.47f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("失礼ね～。\n別にそんなんじゃないんだけど、ちょっと次の約束まで時間開いちゃうんで、今のうちに寝貯めをね。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.77f ) );
		MoveToTop(yukari);
		PrintSubtitleWithSpeed("それではみなさん、ごきげんよう～♪", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.57f ) );
		// Slides Yukari from Center to Mid_Left, the slot Reimu also holds, and the one-second
		// wait after it matches the move duration.
		yukari.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("やれやれ…。\nで、どう？あんたたちは。\nこれで気が済んだかしら？", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.13f ) );
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("ありがとうございました！\n早速戻って記事作成に取り掛かります！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.07f ) );
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("待ちなさいよ、文！\n抜け駆けは許さないわよ！", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.77f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("はいはい、とっとと帰って頂戴。\nこれでようやく、わたしの優雅な午後が返ってくるわ。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 84.0f / 60) );
		// No MoveToTop precedes this line, so Reimu, raised for the previous line, stays on top
		// for it.
		PrintSubtitleWithSpeed("こんにちは、博麗霊夢。\nちょっと貴方にお話があって参りました。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 1.07f ) );
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ん…？\nあんたは…。", 4.0f / 60);
		yield return StartCoroutine( WaitSubtitle( 0.37f ) );
		#endregion

		// The character checks use index 0 for both casts. The scenario check passes 3 and 1,
		// which this message announces as Chapter4-2.
		if (!SaveData.IsCharUnlocked(CharType.Ayaya, 0))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("射命丸文が使用可能になりました。");
			yield return StartCoroutine( WaitSubtitle( 0.0f ) );
			SaveData.UnlockChar(CharType.Ayaya, 0);
		}
		if (!SaveData.IsCharUnlocked(CharType.Hatate, 0))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("姫海棠はたてが使用可能になりました。");
			yield return StartCoroutine( WaitSubtitle( 0.0f ) );
			SaveData.UnlockChar(CharType.Hatate, 0);
		}
		if (!SaveData.IsScenarioUnlocked(3, 1))
		{
			PlaySE(EventSE.Unlock);
			SystemMessage("Chapter4-2がアンロックされました。");
			yield return StartCoroutine( WaitSubtitle( 0.0f ) );
			SaveData.UnlockScenario(3, 1);
		}

		// This pause runs whether or not any unlock block ran, so the scene always ends with the
		// same delay before fading.
		yield return StartCoroutine( Wait( 0.5f ) );

		yield return StartCoroutine( FadeOut() );
		#endregion

		print( "end " + this.GetType().Name );
		Clean();
		yield break;
	}
}
