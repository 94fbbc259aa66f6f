/*
 * Plays a six-cast scene and then hands out its rewards. All casts are created and parked off the
 * left edge, and groups move in and out between dialogue blocks. First come Reimu, Keine and
 * Mokou; then Keine, Mokou, Wriggle and Mystia while Reimu steps off; then the first trio again;
 * and finally all five with Reimu centred. Each regroup is a set of unawaited MoveTo calls
 * followed by a one-second Wait. After the last line, eight separate checks each unlock one item,
 * character or chapter that the save data does not yet hold.
 */
using UnityEngine;
using System.Collections;
//むう…負けた…。
//まったく、もうすこしちゃんと人の話を聞きなさいよね！
//いい？
//こっちは被害者なの！
//わたし達は、さっき閻魔から依頼を受けて、異変調査に永遠亭に向かってるところなのよ？
//わざわざ、あんな小物妖精や妖怪にこっちからケンカふっかけるわけ無いでしょう！
//むう…それが事実ならその通りだが…。
//慧音、あいつらに聞いてみればいいんじゃないか？
//そうだな…。
//チルノ、ルーミア、リグル、ミスティア！
//は～い、先生。
//ん、チルノとルーミアはどうした？
//どっか逃げちゃいました。
//ふむ…。
//で、実際のところどうなんだ。
//それがわたし達もよくわからなくて…。
//チルノやルーミアから「みんな！仕返しにいくから手伝って！」って言われて、なんだかよくわからないけど指定された場所にいったら、いきなりバトルに…。
//まあ、だいたいそんなところだよな…。
//ふむ…。
//すまなかった、霊夢。
//どうやら私の早とちりだったようだ。
//まったく、もっとよく確かめてから行動しなさいよね！
//いやはや、面目ない…。
//なあ、慧音。
//お詫びに、霊夢の異変調査とやらを手伝ってやるのはどうだ？
//なるほど、さすが妹紅だ！
//そういうわけだから、我々も同行させてもらえないだろうか。
//竹林のことなら妹紅が詳しいし、永遠亭の連中と話をするなら、我々がいたほうが話も早いだろう。
//そうね…
//わかったわ、それじゃお願いするわね。
//というわけだ、二人共わかったな？
//は～い。
//わかりました！
//やれやれ、やっと前へ進めるわね…。
public class EventPlot_0303_05 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0303_05");
		yield return StartCoroutine (FadeIn());

		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast ayaya = CreateCast (CharType.Ayaya);
		EventCast keine = CreateCast (CharType.Keine);
		EventCast mokou = CreateCast (CharType.Mokou);
		EventCast wriggle = CreateCast (CharType.Wriggle);
		EventCast mystia = CreateCast (CharType.Mystia);

		// Every cast starts at Outside_Left, including those that later stand on the right, so
		// Wriggle and Mystia travel from the left edge to the right side on their first move.
		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		ayaya.SetPosition (EventCast.Alignment.Outside_Left);
		keine.SetPosition (EventCast.Alignment.Outside_Left);
		mokou.SetPosition (EventCast.Alignment.Outside_Left);
		wriggle.SetPosition (EventCast.Alignment.Outside_Left);
		mystia.SetPosition (EventCast.Alignment.Outside_Left);

		// Only three casts move in here; the rest stay at Outside_Left until the next set of
		// moves.
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		keine.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		mokou.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("むう…負けた…。");
		yield return StartCoroutine (WaitSubtitle (0.27f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("まったく、もうすこしちゃんと人の話を聞きなさいよね！\nいい？\nこっちは被害者なの！");
		yield return StartCoroutine (WaitSubtitle (1.43f));

		// Reimu keeps the top for three lines in a row, each with its own MoveToTop and a wait
		// sized to its text (1.43, 1.37, 1.27).
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("わたし達は、さっき閻魔から依頼を受けて、異変調査に永遠亭に向かってるところなのよ？");
		yield return StartCoroutine (WaitSubtitle (1.37f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("わざわざ、あんな小物妖精や妖怪にこっちからケンカふっかけるわけ無いでしょう！");
		yield return StartCoroutine (WaitSubtitle (1.27f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("むう…それが事実ならその通りだが…。");
		yield return StartCoroutine (WaitSubtitle (0.6f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("慧音、あいつらに聞いてみればいいんじゃないか？");
		yield return StartCoroutine (WaitSubtitle (0.77f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("そうだな…。\nチルノ、ルーミア、リグル、ミスティア！");
		yield return StartCoroutine (WaitSubtitle (0.9f));

		// Reimu goes back to Outside_Left while Keine and Mokou shift one slot left, freeing
		// Mid_Right and Right for Wriggle and Mystia; the five target slots are all different.
		reimu.MoveTo (EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
		keine.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		mokou.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		wriggle.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		mystia.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));

		MoveToTop (wriggle);
		PrintSubtitleWithSpeed ("は～い、先生。");
		yield return StartCoroutine (WaitSubtitle (0.23f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("ん、チルノとルーミアはどうした？");
		yield return StartCoroutine (WaitSubtitle (0.53f));

		MoveToTop (mystia);
		PrintSubtitleWithSpeed ("どっか逃げちゃいました。");
		yield return StartCoroutine (WaitSubtitle (0.4f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("ふむ…。\nで、実際のところどうなんだ。");
		yield return StartCoroutine (WaitSubtitle (0.67f));

		MoveToTop (mystia);
		PrintSubtitleWithSpeed ("それがわたし達もよくわからなくて…。");
		yield return StartCoroutine (WaitSubtitle (0.6f));

		MoveToTop (wriggle);
		PrintSubtitleWithSpeed ("チルノやルーミアから「みんな！仕返しにいくから手伝って！」って言われて、なんだかよくわからないけど指定された場所にいったら、いきなりバトルに…。");
		yield return StartCoroutine (WaitSubtitle (2.4f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("まあ、だいたいそんなところだよな…。");
		yield return StartCoroutine (WaitSubtitle (0.6f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("ふむ…。");
		yield return StartCoroutine (WaitSubtitle (0.13f));

		// Restores the opening layout for Reimu, Keine and Mokou and sends Wriggle and Mystia to
		// Outside_Right, the opposite edge from where they started.
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		keine.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		mokou.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		wriggle.MoveTo (EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
		mystia.MoveTo (EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("すまなかった、霊夢。\nどうやら私の早とちりだったようだ。");
		yield return StartCoroutine (WaitSubtitle (0.97f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("まったく、もっとよく確かめてから行動しなさいよね！");
		yield return StartCoroutine (WaitSubtitle (0.83f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("いやはや、面目ない…。");
		yield return StartCoroutine (WaitSubtitle (0.37f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("なあ、慧音。\nお詫びに、霊夢の異変調査とやらを手伝ってやるのはどうだ？");
		yield return StartCoroutine (WaitSubtitle (1.2f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("なるほど、さすが妹紅だ！\nそういうわけだから、我々も同行させてもらえないだろうか。");
		yield return StartCoroutine (WaitSubtitle (1.4f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("竹林のことなら妹紅が詳しいし、永遠亭の連中と話をするなら、我々がいたほうが話も早いだろう。");
		yield return StartCoroutine (WaitSubtitle (1.5f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("そうね…\nわかったわ、それじゃお願いするわね。");
		yield return StartCoroutine (WaitSubtitle (0.8f));

		// The final layout puts all five on stage for the last four lines: Reimu at Center, Keine
		// and Mokou on the left slots, and Wriggle and Mystia on the right ones.
		reimu.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		keine.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		mokou.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		wriggle.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		mystia.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("というわけだ、二人共わかったな？");
		yield return StartCoroutine (WaitSubtitle (0.53f));

		MoveToTop (wriggle);
		PrintSubtitleWithSpeed ("は～い。");
		yield return StartCoroutine (WaitSubtitle (0.13f));

		MoveToTop (mystia);
		PrintSubtitleWithSpeed ("わかりました！");
		yield return StartCoroutine (WaitSubtitle (0.23f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("やれやれ、やっと前へ進めるわね…。");
		yield return StartCoroutine (WaitSubtitle (0.57f));

		// Each reward block checks the save data first, so a replay shows no message or sound for
		// anything already held; the index in each Has call must equal the one in its Obtain call,
		// as with 6 here.
		if (!SaveData.HasOnmyoPartsYIN (6)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("陰陽玉_陰　天后「康寧」が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			// Obtain runs only after the message's wait returns, so the save is written after the
			// notice; if the coroutine is stopped during that wait, the part is not granted.
			SaveData.ObtainOnmyoPartsYIN (6);
		}
		// YAN is checked for indices 6 and 7 while YIN is checked only for 6, so this scene grants
		// at most three parts.
		if (!SaveData.HasOnmyoPartsYAN (6)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("陰陽玉_陽　天空「険隘」が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.ObtainOnmyoPartsYAN (6);
		}
		if (!SaveData.HasOnmyoPartsYAN (7)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("陰陽玉_陽　勾陳「金城」が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.ObtainOnmyoPartsYAN (7);
		}
		// Characters unlock at level 0 here, and their messages carry no stars, unlike the
		// two-star Remilia unlock that passes 2.
		if (!SaveData.IsCharUnlocked (CharType.Keine, 0)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("上白沢慧音が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockChar (CharType.Keine, 0);
		}
		if (!SaveData.IsCharUnlocked (CharType.Mokou, 0)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("藤原妹紅が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockChar (CharType.Mokou, 0);
		}
		if (!SaveData.IsCharUnlocked (CharType.Wriggle, 0)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("リグルが使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockChar (CharType.Wriggle, 0);
		}
		if (!SaveData.IsCharUnlocked (CharType.Mystia, 0)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("ミスティアが使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockChar (CharType.Mystia, 0);
		}
		// The message names Chapter4-5 while the call passes 3 and 4, one less in each place, so
		// the two must be changed together.
		if (!SaveData.IsScenarioUnlocked (3, 4)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("Chapter4-5がアンロックされました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockScenario (3, 4);
		}
		// The closing wait and fade-out run whether or not any reward block fired.
		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut());

		print ("end EventPlot_0303_05");
		Clean ();
	}
}
