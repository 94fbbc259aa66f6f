/*
 * Plays a two-character dialogue scene as a Unity coroutine. It fades in, slides two casts in from
 * off-screen and opens the window. Then it alternates subtitle lines and ends with FadeOut and
 * Clean. Each line is MoveToTop on the speaker, then PrintSubtitleWithSpeed, then a yielded
 * WaitSubtitle hold. Every step except MoveTo is yielded through StartCoroutine, so each one
 * finishes before the next begins.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0001_10 : EventPlot
{
	public EventPlot_0001_10 ()
	{
	}

	/// <summary>
	/// Overrides EventPlot's PlaySub. The print calls bracket the run with begin and end markers in
	/// the Unity log.
	/// </summary>
	protected override IEnumerator	PlaySub () {
		print ("begin EventPlot_0001_10");
		
		// フェードイン
		yield return StartCoroutine (FadeIn ());
		
		// キャストを出す
		EventCast	reimu = CreateCast (CharType.Reimu);
		EventCast	marisa = CreateCast (CharType.Marisa);
		
		// 場所を決めて
		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		// Both casts start beyond the screen edges, so the MoveTo calls below slide them into
		// view.
		marisa.SetPosition (EventCast.Alignment.Outside_Right);
		
		// 移動させる
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		// MoveTo is not yielded, so both slides run together. The Wait(1.0f) below matches their
		// 1.0 s duration and keeps the window from opening mid-slide.
		marisa.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		// 出揃うまでちょっと待つ
		yield return StartCoroutine (Wait (1.0f));
		
		// ウィンドウ表示
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		// 台詞いれて喋る
		MoveToTop (reimu);
		// Every line in this scene passes the same 1.0f / 15 speed. A float divided by an int
		// gives a float, so nothing is truncated.
		PrintSubtitleWithSpeed ("それじゃ、スペルカードについて説明するわね。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.47f));		
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("おう。", 1.0f / 15);
		// 3/15f is 0.2 s, because the f suffix makes the division floating-point. Written as 3/15
		// with two ints, it would be 0.
		yield return StartCoroutine (WaitSubtitle (3/15f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("スペルカードはスペースキーを押すと使用できるわ。ただし、今回使用できるのは、一人につき1個まで。厳密に言うと違うんだけど、それはまた後で。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (4.57f));
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("へー。\nんじゃ、さっそく使ってみるか。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.27f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("待って。まだいくつか重要なことが残ってるわ。\nまず、スペルカードを使用するには、パワーゲージが必要なの。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (3.47f));
		
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("パワーゲージ？", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (0.47f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("今は見えないけれど、画面の下の方にメーターがあるの。そこに、今現在使用できるパワーが表示されているわ。", 1.0f / 15);
		// 51/15f is 3.4 s.
		yield return StartCoroutine (WaitSubtitle (51/15f));
		// The same speaker continues, yet MoveToTop is called again, which keeps the
		// call-then-print pairing on every line.
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("で、パワーゲージは最初はゼロなんだけど、時間が経つか、敵を倒すごとにだんだん貯まっていくの。最大で12までストックできるわ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (4.07f));
		
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("スペルカードを使うと、それを消費するんだな。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.47f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("そういうこと。\nスペルカードごとに消費するパワーゲージの量が違うから、慎重にね。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (2.67f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("今回は、ちょっとズルして、パワーゲージはマックスにしておくわ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (2.07f));
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("よっしゃ、気前いいな！\nところで、わたしら2人いるけど、スペルカードはどっちが使うんだ？", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (2.9f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("パーティの先頭にいるほう、つまり、いまなら私ね。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (24/15f));
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("ずるいな。\nわたしも景気よく撃ちたいぜ！", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.33f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("心配ご無用。\nマウスホイールかキーボードの「R」を押せば、パーティの隊列が入れ替わるわ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (2.9f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("これで、自由にスペルカードを使うキャラクターを変更できるわよ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (2.07f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("あと、魔理沙のマスタースパークみたいな、方向を指定する必要があるスペルカードは、マウスを動かせば撃つ方向を変えられるわ。", 1.0f / 15);
		// 60/15f is 4.0 s.
		yield return StartCoroutine (WaitSubtitle (60/15f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("外さないように、しっかり狙って撃ってね。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.33f));
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("まかしとけ！", 1.0f / 15);
		// This is the last hold. FadeOut follows directly, with no separate settling Wait.
		yield return StartCoroutine (WaitSubtitle (6/15f));

		// フェードとか
		yield return StartCoroutine (FadeOut ());
		
		print ("end EventPlot_0001_10");
		// Clean is reached only after FadeOut completes, since that coroutine is yielded.
		Clean ();
	}
}
