/*
 * Plays a scripted dialogue scene as the PlaySub coroutine, then grants rewards. Five casts are
 * created off screen and four slide in together. Each line of dialogue brings its speaker to the
 * front, prints the text and yields on WaitSubtitle, so lines never overlap. Casts are moved out
 * and back between blocks of dialogue, with a Wait after each group of moves. After the dialogue,
 * a run of save-data checks announces and records each unlock not yet owned, and then the scene
 * fades out and Clean is called.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0307_07 : EventPlot {
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0307_07");

		yield return StartCoroutine(FadeIn());

		// キャラ登録
		var eiki = CreateCast(CharType.Eiki);
		var reimu = CreateCast(CharType.Reimu);
		var eirin = CreateCast(CharType.Eirin);
		var yukari = CreateCast(CharType.Yukari);
		var kaguya = CreateCast(CharType.Kaguya);

		eiki.SetPosition(EventCast.Alignment.Outside_Left);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		eirin.SetPosition(EventCast.Alignment.Outside_Right);
		yukari.SetPosition(EventCast.Alignment.Outside_Right);
		// kaguya starts off screen like the others but gets no MoveTo in the opening group, so she
		// stays hidden until the third block of dialogue.
		kaguya.SetPosition(EventCast.Alignment.Outside_Left);

		// MoveTo calls are started without yielding, so the four casts slide at the same time with
		// an overshooting easeOutBack; the Wait(1.0f) that follows uses the same length as the
		// tweens.
		eiki.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		reimu.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		eirin.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		yukari.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		//テキスト設定
		MoveToTop(yukari); PrintSubtitleWithSpeed("もう、わかったわよ！\nその薬の正体を教えるわ！"); yield return StartCoroutine(WaitSubtitle(0.8f));
		// Every line follows the same three steps: MoveToTop puts the speaker in front,
		// PrintSubtitleWithSpeed starts the text, and the yield on WaitSubtitle holds back the
		// next line. The argument grows with the length of the text, from 0.07f for a bare
		// ellipsis to 2.3f for the longest line.
		MoveToTop(reimu); PrintSubtitleWithSpeed("なんですって？\n蓬莱の薬じゃないの？"); yield return StartCoroutine(WaitSubtitle(0.63f));
		MoveToTop(yukari); PrintSubtitleWithSpeed("違うわよ！\n不死なんかに興味はないわ！\nその薬はね…。"); yield return StartCoroutine(WaitSubtitle(0.97f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("似てるけど違うんです…。\n若返りの薬…いうなれば、ただのアンチエイジングのための薬なんです。"); yield return StartCoroutine(WaitSubtitle(1.57f));
		MoveToTop(reimu); PrintSubtitleWithSpeed("え…？\nそ、それはそれですごいけど…。"); yield return StartCoroutine(WaitSubtitle(0.67f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("別にそこまでのものでもないのよ。\n年齢が戻るとかじゃなくて、お肌とかそういうのがツヤツヤになるとか、その程度。"); yield return StartCoroutine(WaitSubtitle(1.87f));
		MoveToTop(yukari); PrintSubtitleWithSpeed("最近、ちょっと肌荒れとかシミが気になったから、永琳にそんな薬を作れるか聞いたら、材料と時間さえあればってことだったんで、寝て待ってたのよ。"); yield return StartCoroutine(WaitSubtitle(2.3f));
		MoveToTop(yukari); PrintSubtitleWithSpeed("それで起きたらこの騒ぎ…。\nまったく、ひどい目に遭ったわ…。"); yield return StartCoroutine(WaitSubtitle(1.03f));
		MoveToTop(reimu); PrintSubtitleWithSpeed("ど、どうなの、映姫！？"); yield return StartCoroutine(WaitSubtitle(0.37f));
		MoveToTop(eiki); PrintSubtitleWithSpeed("…。\n彼女たちは真実を話しています。この浄玻璃の鏡がそう告げています。"); yield return StartCoroutine(WaitSubtitle(1.2f));
		MoveToTop(reimu); PrintSubtitleWithSpeed("なんてことなの…。\nわたしの一日はいったい…。"); yield return StartCoroutine(WaitSubtitle(0.8f));
		MoveToTop(eiki); PrintSubtitleWithSpeed("まずはお二人に謝罪します。\n内容的に容疑者が限定されていたとはいえ、見込み捜査的な面があったことは否めません。"); yield return StartCoroutine(WaitSubtitle(1.87f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("まあまあ、閻魔様。\n誤解が解けて良かったです。"); yield return StartCoroutine(WaitSubtitle(0.8F));
		MoveToTop(yukari); PrintSubtitleWithSpeed("まったく…貸しひとつよ、閻魔様。"); yield return StartCoroutine(WaitSubtitle(0.53f));
		MoveToTop(eiki); PrintSubtitleWithSpeed("この件に関しては、全面的にこちらに否があります。\nまたの機会に、改めて謝罪させていただくことをお約束いたします。"); yield return StartCoroutine(WaitSubtitle(1.9f));
		MoveToTop(eiki); PrintSubtitleWithSpeed("というわけで霊夢、現刻を持って、異変調査の任を解きます。ご苦労様でした。"); yield return StartCoroutine(WaitSubtitle(1.2f));
		MoveToTop(reimu); PrintSubtitleWithSpeed("わたしにも謝礼お願いよ。\n…で、結局、蓬莱の薬の件は、若返りの薬のことが間違ってそっちまで伝わった、ってことでいいのかしら。"); yield return StartCoroutine(WaitSubtitle(2.1f));
		MoveToTop(eiki); PrintSubtitleWithSpeed("それに関してはなんとも言えません。\nいったん地獄に戻って、再度詳しく調査してみます。" ); yield return StartCoroutine(WaitSubtitle(1.43f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("…。");yield return StartCoroutine(WaitSubtitle(0.07f));
		MoveToTop(eiki); PrintSubtitleWithSpeed("また何か必要ができたらご連絡します。\nそれでは失礼致します。"); yield return StartCoroutine(WaitSubtitle(1.03f));

		// eiki exits left while yukari and reimu re-centre; eirin is left at Mid_Right.
		eiki.MoveTo(EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
		yukari.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));

		MoveToTop(reimu); PrintSubtitleWithSpeed("やれやれ…。\nわたしも帰るとしますかね…。"); yield return StartCoroutine(WaitSubtitle(0.73f));
		MoveToTop(yukari); PrintSubtitleWithSpeed("れーいーむー？\nタダで帰れると思ってるのかしら…？"); yield return StartCoroutine(WaitSubtitle(0.87f));
		MoveToTop(reimu); PrintSubtitleWithSpeed("ちょ、ちょっと、わたしの責任じゃないわよ？\nすべての結果責任は、命令の発令者が負うのよ？"); yield return StartCoroutine(WaitSubtitle(1.5f));
		MoveToTop(yukari); PrintSubtitleWithSpeed("そんなこと知らないわね。\n覚悟はいいかしら…？"); yield return StartCoroutine(WaitSubtitle(0.8f));
		MoveToTop(reimu); PrintSubtitleWithSpeed("ま、待って、いや、待ってください、紫さん！"); yield return StartCoroutine(WaitSubtitle(0.7f));
		MoveToTop(yukari); PrintSubtitleWithSpeed("さあ、たっぷり可愛がってあげるわ…♪"); yield return StartCoroutine(WaitSubtitle(0.6f));
		MoveToTop(reimu); PrintSubtitleWithSpeed("キャー！"); yield return StartCoroutine(WaitSubtitle(0.13f));

		// These exits use 0.5f tweens but the Wait below stays at 1.0f, leaving a pause once both
		// are off screen.
		yukari.MoveTo(EventCast.Alignment.Outside_Left, 0.5f, iTween.EaseType.easeOutBack);
		reimu.MoveTo(EventCast.Alignment.Outside_Left, 0.5f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));

		// eirin is now the only cast on screen.
		MoveToTop(eirin); PrintSubtitleWithSpeed("…。"); yield return StartCoroutine(WaitSubtitle(0.07f));

		// kaguya enters for the first time, from the Outside_Left spot she was given at the start.
		kaguya.MoveTo(EventCast.Alignment.Mid_Left, 0.5f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));

		MoveToTop(kaguya); PrintSubtitleWithSpeed("どうしたの？永琳。"); yield return StartCoroutine(WaitSubtitle(0.3f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("あ、姫様…。\nその…。"); yield return StartCoroutine(WaitSubtitle(0.4f));
		MoveToTop(kaguya); PrintSubtitleWithSpeed("言わなくてもわかるわよ。\n真犯人に心当たりがあるのよね？"); yield return StartCoroutine(WaitSubtitle(0.97f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("はい…。"); yield return StartCoroutine(WaitSubtitle(0.13f));
		MoveToTop(kaguya); PrintSubtitleWithSpeed("実はわたしもだけどね。\nま、いいんじゃない、気にしなくて。\nわたし達には関係ないし。"); yield return StartCoroutine(WaitSubtitle(1.47f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("まあそうなんですが…。\nやっぱり…。"); yield return StartCoroutine(WaitSubtitle(0.63f));
		MoveToTop(kaguya); PrintSubtitleWithSpeed("そのうち閻魔様も気がつくわよ。\n何かするならその時でいいわ。"); yield return StartCoroutine(WaitSubtitle(1.03f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("…そうですね。\nしばらく様子を見ましょうか。"); yield return StartCoroutine(WaitSubtitle(0.77f));
		MoveToTop(kaguya); PrintSubtitleWithSpeed("さ、騒ぎで起こされちゃったからまた寝直すわ。\nおやすみ～♪"); yield return StartCoroutine(WaitSubtitle(1.0f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("おやすみなさいませ…。"); yield return StartCoroutine(WaitSubtitle(0.37f));

		kaguya.MoveTo(EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
		eirin.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));

		MoveToTop(eirin); PrintSubtitleWithSpeed("いったいどういうつもりなの…。"); yield return StartCoroutine(WaitSubtitle(0.5f));
		MoveToTop(eirin); PrintSubtitleWithSpeed("豊姫…。\n依姫…。"); yield return StartCoroutine(WaitSubtitle(0.33f));

		//アンロック
		if(!SaveData.HasOnmyoPartsYIN(4)) {
			// Each unlock block checks save data first, so a replay announces only the rewards not
			// yet owned. The sound and message come first, the yield on WaitSubtitle(0.0f) sits
			// between them and the save call, and the flag is written last.
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陰　豹尾「捷疾」が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			// The index here must match the one in the check above; if they differ, the check
			// never turns true and the announcement repeats on every play.
			SaveData.ObtainOnmyoPartsYIN(4);
		}
		
		if(!SaveData.HasOnmyoPartsYAN(5)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陽　白虎「白帝」が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.ObtainOnmyoPartsYAN(5);
		}
		
		// The four character unlocks run in this fixed order, so when several are new their
		// messages appear one after another in this order.
		if(!SaveData.IsCharUnlocked(CharType.Tewi)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("因幡てゐが使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockChar(CharType.Tewi);
		}
		
		if(!SaveData.IsCharUnlocked(CharType.Udonge)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("優曇華院が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockChar(CharType.Udonge);
		}
		
		if(!SaveData.IsCharUnlocked(CharType.Eirin)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("八意永琳が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockChar(CharType.Eirin);
		}
		
		if(!SaveData.IsCharUnlocked(CharType.Kaguya)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("蓬莱山輝夜が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockChar(CharType.Kaguya);
		}
		
		// The same pair, 3 and 8, is passed to both the check and UnlockScenario, and it must stay
		// identical for the same reason.
		if(!SaveData.IsScenarioUnlocked(3, 8)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("ExtraChapter1がアンロックされました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockScenario(3, 8);
		}

		// If every reward was already owned, this Wait follows the last line of dialogue directly.
		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print ("end EventPlot_0307_07");

		// 消去
		Clean();
	}
}
