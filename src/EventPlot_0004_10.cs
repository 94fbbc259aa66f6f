/*
 * Plays a long multi-character cutscene using seven Alignment slots, with casts swapped in and out
 * of the right-hand positions. All six casts are created and parked off-screen at the start, but
 * only Reimu and Marisa enter at first. The right side then changes several times. Sakuya enters
 * and is then replaced by Remilia. Yukari takes Mid_Right while Remilia steps back to Right, and
 * later Yukari leaves and Remilia returns. Finally Remilia exits, and Sakuya and Patchouli take
 * Mid_Right and Right. Each change is a set of un-yielded MoveTo calls followed by one 1.0 s Wait,
 * so moves started together finish together before the next line. The scene changes no buffs or
 * save data and ends with a fade-out and Clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventPlot_0004_10 : EventPlot {
	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0004_10");

		yield return StartCoroutine (FadeIn ());

		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast marisa = CreateCast (CharType.Marisa);

		EventCast remilia = CreateCast (CharType.Remilia);
		EventCast sakuya = CreateCast (CharType.Sakuya);
		EventCast patchouli = CreateCast (CharType.Patchouli);

		EventCast yukari = CreateCast (CharType.Yukari);

		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		marisa.SetPosition (EventCast.Alignment.Outside_Left);
		remilia.SetPosition (EventCast.Alignment.Outside_Right);
		sakuya.SetPosition (EventCast.Alignment.Outside_Right);
		patchouli.SetPosition (EventCast.Alignment.Outside_Right);
		// Yukari is parked at Outside_Left, the same side as Reimu and Marisa, yet her later moves
		// target Mid_Right and Outside_Right.
		yukari.SetPosition (EventCast.Alignment.Outside_Left);

		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		// Only the left pair moves here. Remilia, Sakuya and Patchouli stay off-screen right until
		// their own entrances below.
		marisa.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("さてさて…レミリアはどこかしらね。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.13f));

		MoveToTop (marisa);
		PrintSubtitleWithSpeed("パチュリーも案内してくれりゃいいのにな。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.33f));

		// Sakuya enters alone after the first two lines. Her line waits for this move through the
		// Wait below.
		sakuya.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine (Wait (1.0f));

		MoveToTop (sakuya);
		PrintSubtitleWithSpeed("まったくあんた達は毎度毎度…。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.0f));

		MoveToTop (marisa);
		PrintSubtitleWithSpeed("お邪魔してるぜ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.53f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("パチュリーから話は聞いた？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.87f));

		MoveToTop (sakuya);
		PrintSubtitleWithSpeed("ええ。\n本当ならとっととお引取り願うところだけどね。お嬢様がお会いになられるそうよ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.8f));

		// MoveToTop is called again even though Sakuya already spoke last, so every line keeps the
		// same raise, print and wait pattern.
		MoveToTop (sakuya);
		PrintSubtitleWithSpeed("…さ、いらっしゃったわ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.8f));

		// Sakuya leaves and Remilia arrives at the same slot at the same time, and one 1.0 s wait
		// covers both moves.
		sakuya.MoveTo (EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));


		MoveToTop (remilia);
		PrintSubtitleWithSpeed("ようこそ我が紅魔館へ。\n歓迎するわ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.2f));

		MoveToTop (marisa);
		PrintSubtitleWithSpeed("よう。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.2f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("もうパチュリーから話は聞いてるんでしょう？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.4f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed("そうね。私の退屈を紛らわせてくれるって聞いたわ。\nそういうことなら協力してあげてもよくってよ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (3.13f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("話が早くて助かるわ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.67f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed("もちろん負けるつもりはないわよ。\n本気で相手してあげるから、そっちも命がけでかかってらっしゃい。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (3.2f));

		MoveToTop (marisa);
		PrintSubtitleWithSpeed("遊びは本気でやらなきゃ面白くないからな！", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.33f));

		// Yukari takes Mid_Right, so Remilia is pushed to Right in the same step to keep the two
		// from sharing a slot.
		yukari.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));


		MoveToTop (yukari);
		PrintSubtitleWithSpeed("お揃いのようね。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.53f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("あれ、紫じゃない。\n何しに来たの？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.13f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed("何しにとはご挨拶ね。\n新しい遊びがちゃんと運用されてるか見に来たのよ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.33f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed("というか、ずっと見てたけどね、ここに来るまで。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.53f));

		MoveToTop (marisa);
		PrintSubtitleWithSpeed("相変わらず趣味が悪いぜ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.8f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("で、コッソリ見てたのに出てきたのは理由があるんでしょうね。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.93f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed("ええ。\nもうほとんどこの遊びをマスターしたみたいだから、ちょっとルールを追加しに来たのよ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (3.0f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("ルール追加？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.4f));

		MoveToTop (yukari);
		// From here Yukari speaks several lines in a row. MoveToTop(yukari) is repeated before
		// each one even though she is already the speaker.
		PrintSubtitleWithSpeed("お互いの陣地から同じ距離、つまり戦場の真ん中に、ちょっとしたボーナスを受けられる魔法陣を設置してみたわ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (3.47f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed("魔法陣の中にパーティがいると、烽火台に炎が灯っていくわ。全部の烽火台に炎を灯すことができれば、一定時間パワーゲージの上昇率がアップするの。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (4.6f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("へ～。\nああ、でも、お互いのチームの誰かがいたらどうなるのよ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.07f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed("炎はつけられないわ。\nでも、人数が多くなればまた炎は灯り始めるわよ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.27f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed("フフフ…。\nこれはなかなか重要なポイントのようね。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.67f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed("そうね。\n相手の拠点にダメージを与えるか、中央を占領してパワーゲージを貯めるか…。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.73f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed("編成や状況に合わせて選ぶといいわ。\n存分に楽しんでちょうだい。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.07f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed("あら、一番楽しんでるのはアナタじゃなくって？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.47f));


		MoveToTop (yukari);
		PrintSubtitleWithSpeed("さあて、どうかしら？\nそれじゃ、私は失礼させてもらうわ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.87f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("どうせ、どっかで見てるんでしょう？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.13f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed("ふふ、まあね。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.47f));

		// This is the reverse of the swap above: Yukari returns to off-screen right, and Remilia
		// moves back to Mid_Right.
		yukari.MoveTo (EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));

		MoveToTop (marisa);
		PrintSubtitleWithSpeed("やれやれ。\n相変わらずつかみどころのないヤツだな。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.67f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("ま、いいんじゃない。\n紫はいつもあんなもんでしょ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.67f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed("フフフ…。\nそれじゃ、そろそろ始めましょうか。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.53f));

		MoveToTop (marisa);
		PrintSubtitleWithSpeed("よっしゃ！いくぜ！", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.6f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed("咲夜、パチェ。準備はいいかしら？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.07f));

		// This is the last lineup change. Remilia leaves the Mid_Right slot to Sakuya, and
		// Patchouli enters at Right for the final two lines.
		remilia.MoveTo (EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
		sakuya.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		patchouli.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));

		MoveToTop (sakuya);
		PrintSubtitleWithSpeed("かしこまりました、お嬢様。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.87f));

		MoveToTop (patchouli);
		PrintSubtitleWithSpeed("今度は負けないわよ？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.67f));

		// Unlike the reward scenes, nothing is applied between the last line and the fade-out.
		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0004_10");
		Clean ();
	}
}
