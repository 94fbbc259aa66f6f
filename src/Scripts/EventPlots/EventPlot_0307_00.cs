/*
 * Plays a scripted dialogue scene as a coroutine. It fades in, creates six casts, slides them
 * between screen alignments and shows their lines one at a time, then applies a power gain before
 * fading out and calling Clean. Each line pairs MoveToTop on the speaker with
 * PrintSubtitleWithSpeed and then yields on WaitSubtitle with a per-line value, so lines appear
 * strictly in order. No movement call is yielded; a following Wait holds the script while the
 * casts move.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0307_00 : EventPlot
{
	override protected IEnumerator PlaySub()
	{
		// print logs to the Unity console, and the matching end message marks where the scene
		// finished in the log.
		print ("begin EventPlot_0307_00");

		yield return StartCoroutine (FadeIn ());

		EventCast eirin = CreateCast (CharType.Eirin);
		EventCast yukari = CreateCast (CharType.Yukari);
		EventCast eiki = CreateCast (CharType.Eiki);
		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast kaguya = CreateCast (CharType.Kaguya);
		EventCast yuyuko = CreateCast (CharType.Yuyuko);

		// All six casts start at Outside_Left even though only two move in now. eiki and reimu are
		// moved in after the third line, and kaguya and yuyuko only in the last group of moves.
		eirin.SetPosition (EventCast.Alignment.Outside_Left);
		yukari.SetPosition (EventCast.Alignment.Outside_Left);
		eiki.SetPosition (EventCast.Alignment.Outside_Left);
		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		kaguya.SetPosition (EventCast.Alignment.Outside_Left);
		yuyuko.SetPosition (EventCast.Alignment.Outside_Left);

		// MoveTo is not yielded, so both casts move together. The Wait(1) below holds the script
		// for one second, the same value passed here.
		eirin.MoveTo (EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);
		yukari.MoveTo (EventCast.Alignment.Right , 1, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1));

		// The window opens only after the entrance wait, so no text shows while the casts are
		// still arriving.
		yield return StartCoroutine (AutoOpenWindow ());

		MoveToTop (eirin);
		PrintSubtitleWithSpeed ("ハア、ハア、ハア…。");

		yield return StartCoroutine (WaitSubtitle (0.33f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed ("まったく、一体なんだって言うのよ…。");

		yield return StartCoroutine (WaitSubtitle (0.6f));

		MoveToTop (eiki);
		PrintSubtitleWithSpeed ("待ちなさいー！");

		yield return StartCoroutine (WaitSubtitle (0.23f));

		eiki.MoveTo (EventCast.Alignment.Center, 1, iTween.EaseType.easeOutBack);
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1));

		MoveToTop (eiki);
		PrintSubtitleWithSpeed ("追い詰めましたよ！\n観念しなさい！");

		yield return StartCoroutine (WaitSubtitle (0.6f));

		MoveToTop (eirin);
		PrintSubtitleWithSpeed ("だ、だから、私が作っていたのは…。");

		yield return StartCoroutine (WaitSubtitle (0.57f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("神妙にしなさい！\nとっとと異変解決して私は帰りたいのよ！");

		yield return StartCoroutine (WaitSubtitle (0.97f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed ("さっきから訳の分からないことをゴチャゴチャと！\nいいわ、返り討ちにしてあげるわ！");

		yield return StartCoroutine (WaitSubtitle (1.37f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("上等よ！");

		yield return StartCoroutine (WaitSubtitle (0.13f));

		// The four leaving casts get 0.5 and the two entering casts get 1, so the single Wait(1)
		// below spans the longer of the two values.
		eiki.MoveTo (EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		eirin.MoveTo (EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		yukari.MoveTo (EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		reimu.MoveTo (EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		kaguya.MoveTo (EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
		yuyuko.MoveTo (EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("どっちにつくのが面白いかしら…？");

		yield return StartCoroutine (WaitSubtitle (0.53f));

		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("難しいところだけど…\nやっぱり紫のほうにつくわ♪");

		yield return StartCoroutine (WaitSubtitle (0.83f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("そうねえ…。\n私もさすがに永琳がかわいそうだし…わたしも永琳側につくことにするわ。");

		yield return StartCoroutine (WaitSubtitle (1.4f));

		MoveToTop (kaguya);
		PrintSubtitleWithSpeed ("霊夢にはさっきやられたからね、リベンジよ！");

		yield return StartCoroutine (WaitSubtitle (0.7f));

		// The message reports a gain of 12, the same amount passed to AddSpecaPower below. The
		// gain itself is applied only after the message wait returns.
		PlaySE (EventSE.Good);
		SystemMessage ("敵のパワーゲージが12増加した！");

		yield return StartCoroutine (WaitSubtitle ());

		// The first argument is 1 here, while the ally-gain scene passes 0; each is paired with
		// its own message.
		AddSpecaPower (1, 12);

		yield return StartCoroutine (Wait (0.5f));

		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0307_00");

		// Clean runs last, after FadeOut has finished and the end log is written.
		Clean ();
	}
}
