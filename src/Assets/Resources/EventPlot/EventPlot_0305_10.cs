/*
 * Plays a longer dialogue scene as a coroutine in which characters enter, leave and re-enter
 * during the conversation. It ends on a confrontation and grants nothing. Three characters are
 * brought on stage at the start. The fourth is created and placed off-screen right but stays there
 * until a later MoveTo brings her in. Every yield return StartCoroutine(...) holds PlaySub until
 * the nested routine ends, so slides, lines and waits happen in source order. MoveTo calls are not
 * yielded, so the Wait(1.0f) after each move is what stops the next line from starting mid-slide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0305_10 : EventPlot
{
	public EventPlot_0305_10()
	{
	}
	
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0305_10");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast ayaya = CreateCast(CharType.Ayaya);
		EventCast yuuka = CreateCast(CharType.Yuuka);
		EventCast medicine = CreateCast(CharType.Medicine);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		ayaya.SetPosition(EventCast.Alignment.Outside_Left);
		yuuka.SetPosition(EventCast.Alignment.Outside_Right);
		// Yuuka and Medicine both start at Outside_Right. Only Medicine is moved now, so Yuuka
		// stays off-screen until the later pair of moves.
		medicine.SetPosition(EventCast.Alignment.Outside_Right);
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		ayaya.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		medicine.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		// 霊夢「よっと。\nようやく着いたわね。」
		MoveToTop(reimu);
		// Each line pairs MoveToTop for the speaker with a print at speed 2.0f/30.0f and a
		// WaitSubtitle value that rises with length. A bare "…。" gets 0.07, this two-row line gets
		// 0.53, and the longer line that follows gets 1.03.
		PrintSubtitleWithSpeed("よっと。\nようやく着いたわね。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.53f));
		
		// 文「相変わらずものすごい広さの花畑ですねえ。\n一面ひまわりで…。」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("相変わらずものすごい広さの花畑ですねえ。\n一面ひまわりで…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.03f));
		
		// 霊夢「わたしなら食べられるものを育てるけどね。\nさて、永琳は…。」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("わたしなら食べられるものを育てるけどね。\nさて、永琳は…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.0f));
		
		// Medicine steps forward from Right to Mid_Right before her silent line. The Wait(1.0f)
		// holds the dialogue until that 1.0f slide is done.
		medicine.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		
		// メディ「…。」
		MoveToTop(medicine);
		PrintSubtitleWithSpeed("…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.07f));
		
		// 霊夢「あ、メディスン。\n幽香はいるかしら？」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("あ、メディスン。\n幽香はいるかしら？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.63f));
		
		// メディ「…。」
		MoveToTop(medicine);
		PrintSubtitleWithSpeed("…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.07f));
		
		// Medicine exits to Outside_Right, the same off-screen slot where Yuuka is still waiting.
		medicine.MoveTo(EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		
		// 霊夢「呼んできてくれるみたいね。\nちょっと待ってみましょう。」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("呼んできてくれるみたいね。\nちょっと待ってみましょう。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.93f));
		
		// Both slides start together and share a single 1.0f wait. Yuuka enters to Mid_Right, the
		// spot Medicine held a moment ago, and Medicine comes back only as far as Right.
		yuuka.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		medicine.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		
		// 幽香「あらあら。\n皆さんお揃いで。\nこんなところまで何の御用かしら？」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("あらあら。\n皆さんお揃いで。\nこんなところまで何の御用かしら？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.1f));
		
		// 幽香「お花の見学だったら大歓迎よ？」
		MoveToTop(yuuka);
		// Consecutive lines by the same speaker still repeat MoveToTop, so each line block carries
		// its own speaker call. A block can therefore be moved or removed without borrowing the
		// speaker from the block above.
		PrintSubtitleWithSpeed("お花の見学だったら大歓迎よ？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.47f));
		
		// 霊夢「単刀直入に聞くわね。\nここに永琳が来てないかしら？」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("単刀直入に聞くわね。\nここに永琳が来てないかしら？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.87f));
		
		// 幽香「ええ、来てたわよ？」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("ええ、来てたわよ？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.3f));
		
		// 文「来てた、っていうことは…。」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("来てた、っていうことは…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.43f));
		
		// 幽香「もう帰ったわ。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("もう帰ったわ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.23f));
		
		// 霊夢「入れ違いか…。」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("入れ違いか…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.23f));
		
		// 文「ついてないですね…。」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("ついてないですね…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.33f));

		// 霊夢「で、永琳は何しに来てたの？」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("で、永琳は何しに来てたの？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.43f));
		
		// 幽香「なんか気分悪いわね…。\nなんでそんなこと話さなければならないのかしら？」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("なんか気分悪いわね…。\nなんでそんなこと話さなければならないのかしら？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.2f));
		
		// 霊夢「不躾なのは謝るわ。\nこっちも、閻魔からの依頼で動いてるからちょっと急いでいるのよ。」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("不躾なのは謝るわ。\nこっちも、閻魔からの依頼で動いてるからちょっと急いでいるのよ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.4f));
		
		// 幽香「ふうん…？\nまあいいわ。閻魔に睨まれると厄介だしね。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("ふうん…？\nまあいいわ。閻魔に睨まれると厄介だしね。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.9f));
		
		// 幽香「といっても隠すようなことは何もないわよ。\n定期的に薬の材料になる植物を譲り受けにくるのよ、あのお医者様は。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("といっても隠すようなことは何もないわよ。\n定期的に薬の材料になる植物を譲り受けにくるのよ、あのお医者様は。", 2.0f/30.0f);
		// The longest lines get the longest holds, up to 1.8f here. The print speed stays at
		// 2.0f/30.0f throughout, so only the wait changes with length.
		yield return StartCoroutine(WaitSubtitle(1.8f));
		
		// 霊夢「ええ、それは向こうで聞いてきたわ。」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ええ、それは向こうで聞いてきたわ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.57f));
		
		// 幽香「あらそう。\nだったらわたしから話せることも終わりよ？」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("あらそう。\nだったらわたしから話せることも終わりよ？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.9f));
		
		// 文「ちょ、ちょっと待ってください。\nその、貰いに来た薬の材料ですが、いつもとなにか違うところはありませんでしたか？」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("ちょ、ちょっと待ってください。\nその、貰いに来た薬の材料ですが、いつもとなにか違うところはありませんでしたか？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.87f));
		
		// 文「普段は使わないような植物が混ざっていたりとか…。」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("普段は使わないような植物が混ざっていたりとか…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.8f));
		
				// 幽香「ん～…？\nそんなことは…いや…ちょっと待って…。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("ん～…？\nそんなことは…いや…ちょっと待って…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.83f));

		// 幽香「確かに、珍しいものを1個だけ持っていったわね。\nその時は気にもとめなかったっけど。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("確かに、珍しいものを1個だけ持っていったわね。\nその時は気にもとめなかったっけど。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.4f));
		
		// 文「そ、それはどんな薬の材料になるんです！？」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("そ、それはどんな薬の材料になるんです！？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.67f));
		
		// 幽香「さあ？\n私は医者じゃないからそこまで詳しくはないわ。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("さあ？\n私は医者じゃないからそこまで詳しくはないわ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.9f));
		
		// 幽香「でも、あれは多分…病気の治療とか、そういう感じの薬のの材料じゃあなかったような気はするわ。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("でも、あれは多分…病気の治療とか、そういう感じの薬のの材料じゃあなかったような気はするわ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.5f));
		
		// 霊夢「ほぼ間違いないわね。\nありがと、幽香。\n早速永遠亭へ戻ってみるわ。」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ほぼ間違いないわね。\nありがと、幽香。\n早速永遠亭へ戻ってみるわ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.17f));
		
		// 文「ありがとうございました！\nそれではまた！\nバキッ」
		MoveToTop(ayaya);
		// The run of U+3000 ideographic (full-width) spaces on the third row pushes the sound word
		// toward the right of that row. The source comment above leaves the spaces out, so edit
		// the literal itself, not the comment, when changing the layout.
		PrintSubtitleWithSpeed("ありがとうございました！\nそれではまた！\n\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000バキッ", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.57f));
		
		// 文「あ…。」
		MoveToTop(ayaya);
		// Short reactions like this one get waits from 0.1f to 0.23f, against more than a second
		// for multi-row lines.
		PrintSubtitleWithSpeed("あ…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.1f));
		
		// 霊夢「あ、あんた…。」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("あ、あんた…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.23f));
		
		// 幽香「…。\nそこのカラス天狗さん…？\nあなたの足の下にあるのはなあに…？」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("…。\nそこのカラス天狗さん…？\nあなたの足の下にあるのはなあに…？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.17f));
		
		// 文「え、えっと…あの…。」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("え、えっと…あの…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.33f));
		
		// 幽香「な・あ・に♪」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("な・あ・に♪", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.2f));
		
		// 文「ゆ、幽香さんが丹精込めて育てた…ヒマワリ…です。」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("ゆ、幽香さんが丹精込めて育てた…ヒマワリ…です。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.8f));
		
		// メディ「…。」
		MoveToTop(medicine);
		PrintSubtitleWithSpeed("…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.07f));
		
		// 幽香「あらそう…よくできました♪\n…で、覚悟はできたかしら…？」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("あらそう…よくできました♪\n…で、覚悟はできたかしら…？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.97f));
		
		// 文「すすすすすすみません！\n事故です、事故なんです！」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("すすすすすすみません！\n事故です、事故なんです！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.83f));
		
		// 幽香「八ツ裂キニシテクレル…！」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("八ツ裂キニシテクレル…！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.4f));
		
		// 霊夢「ちょ、ちょっと、私は関係ないわよ！」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ちょ、ちょっと、私は関係ないわよ！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.57f));
		
		// 文「ずるいです、霊夢さん！\n見捨てないでください！」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("ずるいです、霊夢さん！\n見捨てないでください！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.8f));
		
		// 霊夢「バ、バカ、離しなさい！」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("バ、バカ、離しなさい！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.37f));
		
		// 幽香「地獄ヘオチヨ…！」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("地獄ヘオチヨ…！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.27f));
		
		// The scene ends right after the last threat. No reward or unlock checks run here, only a
		// 0.5f pause, the fade-out, the end log and Clean.
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0305_10");
		Clean();
	}
}
