/*
 * Plays a confrontation scene in two stages. Reimu first enters alone at Center and speaks three
 * lines. She then moves to Left as Keine and Mokou, held at Outside_Right until then, come in at
 * Mid_Right and Right for the argument. No reward or save-data change follows; after the last line
 * the scene fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;
//やっと追っ払ったのはいいけど…。
//あいつら「先生に言いつける」って言ってたわね。
//どう考えても面倒なことにしかならなさそうだから、とっとと永遠亭に行きたいんだけど…方向的に避けようがないのよねえ…。
//ともかく、連中に出くわさないようにしないと…。
//こらあ、霊夢！
//遅かったか…。
//お前、さっきうちの寺子屋の生徒たちをボコボコにしたらしいじゃないか！
//だから、それはあいつらが…。
//あんなかよわい連中になんてひどいことをするんだ！
//いくら博麗の巫女と言えども許しがたい！
//なあ、慧音…。
//なんだ妹紅。
//もうすこし霊夢の言い分も聞いたほうがいいんじゃないか…？
//ほら、あの4人がいたずらしたとかで、実はあいつらが悪い可能性も…。
//妹紅、何を言うんだ！
//わたしが日々しっかり教育している子達に限って、そんなことあるわけないだろう！
//お、おう…。
//さあ、正義の鉄槌を受けよ、霊夢！
//どうしてこう、話し合いが成立しない輩ばかりなのかしら…。
public class EventPlot_0303_10 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0303_10");
		yield return StartCoroutine (FadeIn());

		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast keine = CreateCast (CharType.Keine);
		EventCast mokou = CreateCast (CharType.Mokou);

		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		// Keine and Mokou are created at the start but sit at Outside_Right, off screen, until the
		// moves after Reimu's third line.
		keine.SetPosition (EventCast.Alignment.Outside_Right);
		mokou.SetPosition (EventCast.Alignment.Outside_Right);

		reimu.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		// MoveToTop is called before each of Reimu's three opening lines even though she is the
		// only cast on screen.
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("やっと追っ払ったのはいいけど…。\nあいつら「先生に言いつける」って言ってたわね。");
		yield return StartCoroutine (WaitSubtitle (1.37f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("どう考えても面倒なことにしかならなさそうだから、とっとと永遠亭に行きたいんだけど…方向的に避けようがないのよねえ…。");
		yield return StartCoroutine (WaitSubtitle (1.93f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("ともかく、連中に出くわさないようにしないと…。");
		yield return StartCoroutine (WaitSubtitle (0.77f));

		// These are three unawaited moves: Reimu steps from Center to Left to make room, and the
		// one-second Wait lets the newcomers arrive before Keine speaks.
		reimu.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		keine.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		mokou.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("こらあ、霊夢！");
		yield return StartCoroutine (WaitSubtitle (0.23f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("遅かったか…。");
		yield return StartCoroutine (WaitSubtitle (0.23f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("お前、さっきうちの寺子屋の生徒たちをボコボコにしたらしいじゃないか！");
		yield return StartCoroutine (WaitSubtitle (1.13f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("だから、それはあいつらが…。");
		yield return StartCoroutine (WaitSubtitle (0.47f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("あんなかよわい連中になんてひどいことをするんだ！\nいくら博麗の巫女と言えども許しがたい！");
		yield return StartCoroutine (WaitSubtitle (1.5f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("なあ、慧音…。");
		yield return StartCoroutine (WaitSubtitle (0.23f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("なんだ妹紅。");
		yield return StartCoroutine (WaitSubtitle (0.2f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("もうすこし霊夢の言い分も聞いたほうがいいんじゃないか…？\nほら、あの4人がいたずらしたとかで、実はあいつらが悪い可能性も…。");
		// The longest line of the scene gets the longest wait, 2.1, while the short replies get
		// 0.2 or 0.23.
		yield return StartCoroutine (WaitSubtitle (2.1f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("妹紅、何を言うんだ！\nわたしが日々しっかり教育している子達に限って、そんなことあるわけないだろう！");
		yield return StartCoroutine (WaitSubtitle (1.67f));

		MoveToTop (mokou);
		PrintSubtitleWithSpeed ("お、おう…。");
		yield return StartCoroutine (WaitSubtitle (0.2f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("さあ、正義の鉄槌を受けよ、霊夢！");
		yield return StartCoroutine (WaitSubtitle (0.53f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("どうしてこう、話し合いが成立しない輩ばかりなのかしら…。");
		yield return StartCoroutine (WaitSubtitle (0.93f));

		// Unlike the other scenes in this set, no half-second Wait precedes the fade; FadeOut
		// starts as soon as the last subtitle wait returns.
		yield return StartCoroutine (FadeOut());

		print ("end EventPlot_0303_10");
		Clean ();
	}
}
