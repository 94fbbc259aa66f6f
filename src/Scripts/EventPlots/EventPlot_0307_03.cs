/*
 * Plays a three-cast scene with ayaya and hatate entering on the left and kaguya on the right,
 * then unlocks ayaya and hatate in SaveData with the value 1. The dialogue is a fixed sequence of
 * MoveToTop, PrintSubtitleWithSpeed and WaitSubtitle triples. After it, two independent checks
 * against SaveData decide, for each cast, whether the unlock sound and message play and UnlockChar
 * is called. A replay after both unlocks goes straight from the last line to the fade.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0307_03 : EventPlot
{
	override protected IEnumerator PlaySub()
	{
		print ("begin EventPlot_0307_03");

		yield return StartCoroutine (FadeIn ());

		EventCast ayaya = CreateCast (CharType.Ayaya);
		EventCast hatate = CreateCast (CharType.Hatate);
		EventCast kaguya = CreateCast (CharType.Kaguya);

		// ayaya and hatate both start at Outside_Left but stop at different alignments, Mid_Left
		// and Left.
		ayaya.SetPosition (EventCast.Alignment.Outside_Left);
		hatate.SetPosition (EventCast.Alignment.Outside_Left);
		kaguya.SetPosition (EventCast.Alignment.Outside_Right);

		ayaya.MoveTo (EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
		hatate.MoveTo (EventCast.Alignment.Left, 1, iTween.EaseType.easeOutBack);
		kaguya.MoveTo (EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1));

		yield return StartCoroutine (AutoOpenWindow ());

		MoveToTop (hatate);
		PrintSubtitleWithSpeed ("さあ、蓬莱山さん！\n取材させてください！");

		yield return StartCoroutine (WaitSubtitle (0.7f));

		MoveToTop (ayaya);
		PrintSubtitleWithSpeed ("いえいえ、輝夜さん！\nそんな新聞よりもウチのほうを！");

		yield return StartCoroutine (WaitSubtitle (0.9f));

		MoveToTop (hatate);
		PrintSubtitleWithSpeed ("ちょっと文！\n後から来て邪魔しないでよ！");

		yield return StartCoroutine (WaitSubtitle (0.7f));

		MoveToTop (ayaya);
		PrintSubtitleWithSpeed ("後とか先とか関係ありません！\nどちらの取材力が優れているのかが全てです！");

		yield return StartCoroutine (WaitSubtitle (1.23f));

		MoveToTop (hatate);
		PrintSubtitleWithSpeed ("そのセリフ、そっくりそのままお返しするわ！");

		yield return StartCoroutine (WaitSubtitle (0.7f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("はいはい、ケンカは終わり！\nさっきも言ったとおり、条件を飲むほうにしか取材協力はしないわよ？");

		yield return StartCoroutine (WaitSubtitle (1.57f));

		MoveToTop (ayaya);
		PrintSubtitleWithSpeed ("その条件とはいったいなんですか…？");

		yield return StartCoroutine (WaitSubtitle (0.57f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("あなた達、今日のこの出来事を最初っからずっと見ていたのでしょう？");

		yield return StartCoroutine (WaitSubtitle (1.07f));

		MoveToTop (hatate);
		PrintSubtitleWithSpeed ("ええ、それはまあ…。");

		yield return StartCoroutine (WaitSubtitle (0.33f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("ならば、今日の顛末を記事にしなさい。\nその記事が面白かった方に協力するわ。");

		yield return StartCoroutine (WaitSubtitle (1.27f));

		// kaguya speaks twice in a row, and MoveToTop is still called before the second line,
		// keeping the same pattern for every line.
		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("わたしの話を元に記事にするっていうなら、より記事にする能力が高い方に協力するのは当然よね。\n公平な決め方だと思わない？");

		yield return StartCoroutine (WaitSubtitle (2));

		MoveToTop (ayaya);
		PrintSubtitleWithSpeed ("む、むう…。\n確かに…。");

		yield return StartCoroutine (WaitSubtitle (0.43f));

		MoveToTop (hatate);
		PrintSubtitleWithSpeed ("反論の余地がないわね…。");

		yield return StartCoroutine (WaitSubtitle (0.4f));

		MoveToTop (ayaya);
		PrintSubtitleWithSpeed ("わかりました！\nこの射命丸の本気、お見せしましょう！");

		yield return StartCoroutine (WaitSubtitle (0.9f));

		MoveToTop (hatate);
		PrintSubtitleWithSpeed ("バカ言わないで！\nわたしの新聞の圧勝に決まってるわ！");

		yield return StartCoroutine (WaitSubtitle (0.9f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("さあ、あとは記事の出来で勝負してね？\nそれに、記事を完成させるには、最後まで結末を見届ける必要があることを忘れずにね。");

		yield return StartCoroutine (WaitSubtitle (2));

		MoveToTop (ayaya);
		PrintSubtitleWithSpeed ("そうでした！\nさあ、張り切っていきますよ～！");

		yield return StartCoroutine (WaitSubtitle (0.77f));

		MoveToTop (hatate);
		PrintSubtitleWithSpeed ("あ、待ちなさい、文！");

		yield return StartCoroutine (WaitSubtitle (0.33f));

		// Each check stands alone: if ayaya is already unlocked and hatate is not, only hatate's
		// sound and message play. The same 1 is passed to both IsCharUnlocked and UnlockChar for
		// each cast.
		if (!SaveData.IsCharUnlocked (CharType.Ayaya , 1))
		{
			PlaySE (EventSE.Unlock);
			SystemMessage ("射命丸文★が使用可能になりました。");

			yield return StartCoroutine (WaitSubtitle ());

			// The unlock is saved only after the message wait returns, so the message comes first.
			SaveData.UnlockChar (CharType.Ayaya , 1);
		}

		if (!SaveData.IsCharUnlocked (CharType.Hatate, 1))
		{
			PlaySE (EventSE.Unlock);
			SystemMessage ("姫海棠はたて★が使用可能になりました。");

			yield return StartCoroutine (WaitSubtitle ());

			SaveData.UnlockChar (CharType.Hatate , 1);
		}

		// This short wait runs whether or not either unlock happened.
		yield return StartCoroutine (Wait (0.5f));

		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0307_03");

		Clean ();
	}
}
