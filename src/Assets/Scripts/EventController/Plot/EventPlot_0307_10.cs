/*
 * Runs a scripted conversation with six casts as the PlaySub coroutine and makes no save-data
 * changes. All casts start off screen: three slide in, two more join partway, and later four leave
 * to the right while the remaining two re-centre for a closing exchange. Each line brings its
 * speaker forward, prints the text and yields on WaitSubtitle, so lines never overlap.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0307_10 : EventPlot {
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0307_10");

		yield return StartCoroutine(FadeIn());

		// キャラ登録
		var reimu = CreateCast(CharType.Reimu);
		var eiki = CreateCast(CharType.Eiki);
		var kaguya = CreateCast(CharType.Kaguya);
		var eirin = CreateCast(CharType.Eirin);
		var yukari = CreateCast(CharType.Yukari);
		var yuyuko = CreateCast(CharType.Yuyuko);

		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		eiki.SetPosition(EventCast.Alignment.Outside_Left);
		// kaguya speaks in the second block while still at Outside_Right, because no MoveTo brings
		// her in until the later group of moves.
		kaguya.SetPosition(EventCast.Alignment.Outside_Right);
		eirin.SetPosition(EventCast.Alignment.Outside_Right);
		yukari.SetPosition(EventCast.Alignment.Outside_Left);
		yuyuko.SetPosition(EventCast.Alignment.Outside_Left);

		// Only three casts enter here; eiki and reimu stay off screen until after eirin's last
		// line of this block.
		eirin.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		yukari.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		yuyuko.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		//テキスト設定
		MoveToTop(yukari); PrintSubtitleWithSpeed("どーもー♪\n永琳、頼んでおいたもの取りに来たわよー。"); yield return StartCoroutine(WaitSubtitle(0.9f));
		// The WaitSubtitle argument grows with the text, e.g. 0.07f for a one-word line and 1.47f
		// for a three-line one.
		MoveToTop(eirin); PrintSubtitleWithSpeed("紫さん…。\nあら？それに幽々子さんまで…。");yield return StartCoroutine(WaitSubtitle(0.73f));
		MoveToTop(yuyuko); PrintSubtitleWithSpeed("私はただの付き添いよ～♪"); yield return StartCoroutine(WaitSubtitle(0.4f));
		MoveToTop(yukari); PrintSubtitleWithSpeed("寝過ぎよ～！って起こされてね、今さっき起きたとこなのよ。で、完成した？例の薬。"); yield return StartCoroutine(WaitSubtitle(1.3f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("それが…。"); yield return StartCoroutine(WaitSubtitle(0.17f));

		eiki.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		reimu.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));

		MoveToTop(eiki); PrintSubtitleWithSpeed("紫。");yield return StartCoroutine(WaitSubtitle(0.07f));
		MoveToTop(kaguya); PrintSubtitleWithSpeed("あれ？閻魔様じゃない。\nこんなところで何してるの？\nそれに、霊夢まで…？"); yield return StartCoroutine(WaitSubtitle(1.27f));
		MoveToTop(reimu); PrintSubtitleWithSpeed("紫、まさかあんたが黒幕だったとはね…。"); yield return StartCoroutine(WaitSubtitle(0.63f));
		MoveToTop(yukari); PrintSubtitleWithSpeed("は？黒幕？\nなんのこと？"); yield return StartCoroutine(WaitSubtitle(0.43f));
		MoveToTop(eiki); PrintSubtitleWithSpeed("紫、貴方の目的は何です？\n蓬莱の薬を手に入れて何をしようというのですか？"); yield return StartCoroutine(WaitSubtitle(1.23f));
		MoveToTop(yukari); PrintSubtitleWithSpeed("え？蓬莱の薬？"); yield return StartCoroutine(WaitSubtitle(0.23f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("ま、待ってください、閻魔様。\n私が頼まれたのは蓬莱の薬ではなくてですね…。"); yield return StartCoroutine(WaitSubtitle(1.27f));
		MoveToTop(eiki); PrintSubtitleWithSpeed("ええい、だまらっしゃい！\n証拠はあがっているんです！\nおとなしくお縄を頂戴しなさい！"); yield return StartCoroutine(WaitSubtitle(1.47f));
		MoveToTop(yukari); PrintSubtitleWithSpeed("な、なんなのよー！\n私が寝てる間にいったい何があったのー！"); yield return StartCoroutine(WaitSubtitle(1.0f));
		MoveToTop(eiki); PrintSubtitleWithSpeed("あ、待ちなさい！"); yield return StartCoroutine(WaitSubtitle(0.27f));

		// The four exits use 0.5f tweens while kaguya and yuyuko take 1.0f, and the Wait(1.0f)
		// covers the longer pair. yuyuko crosses from Mid_Left to Mid_Right.
		eiki.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		eirin.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		yukari.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		reimu.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		kaguya.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		yuyuko.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));
		
		MoveToTop(kaguya); PrintSubtitleWithSpeed("う～ん…。\nなんだかよくわからないけど…。\n面白いことになりそうだからいっか！"); yield return StartCoroutine(WaitSubtitle(1.37f));
		MoveToTop(yuyuko); PrintSubtitleWithSpeed("そうね～♪\nイザコザには積極的に首を突っ込んでいくのが…。"); yield return StartCoroutine(WaitSubtitle(1.0f));
		MoveToTop(kaguya); PrintSubtitleWithSpeed("長い人生を楽しむコツ、ってね♪"); yield return StartCoroutine(WaitSubtitle(0.5f));
		MoveToTop(yuyuko); PrintSubtitleWithSpeed("それ～♪\n乗り込め～♪"); yield return StartCoroutine(WaitSubtitle(0.4f));

		// Both remaining casts exit right in 0.5f, which matches the Wait(0.5f) that comes before
		// FadeOut.
		kaguya.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		yuyuko.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print ("end EventPlot_0307_10");

		// 消去
		Clean();
	}
}
