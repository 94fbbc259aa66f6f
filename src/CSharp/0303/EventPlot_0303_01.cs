/*
 * Plays a two-cast scene that ends with a power gain. After the fade-in, Reimu slides in from the
 * left and Keine from the right. Five subtitle lines then run in turn, each with MoveToTop on its
 * speaker. A system message follows, and AddSpecaPower adds 3.0 before the fade-out and Clean.
 * Every step is an awaited coroutine, so only the two entrance moves overlap.
 */
using UnityEngine;
using System.Collections;
//いいかげんにしなさい！
//むむむ…この私が敗れるとは…。
//とにかく話を聞きなさい。
//私はなにもやましいことはしてないの！
//…まだだ！
//まだこれからだ！
//あーもう…とにかくいったん勝つしかないわね。
public class EventPlot_0303_01 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0303_01");
		yield return StartCoroutine (FadeIn());

		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast keine = CreateCast (CharType.Keine);

		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		keine.SetPosition (EventCast.Alignment.Outside_Right);

		// MoveTo is not awaited, so both casts move at once; the one-second Wait below covers the
		// 1.0 passed to each.
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		keine.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("いいかげんにしなさい！");
		yield return StartCoroutine (WaitSubtitle (0.37f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("むむむ…この私が敗れるとは…。");
		yield return StartCoroutine (WaitSubtitle (0.5f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("とにかく話を聞きなさい。\n私はなにもやましいことはしてないの！");
		yield return StartCoroutine (WaitSubtitle (1.07f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("…まだだ！\nまだこれからだ！");
		yield return StartCoroutine (WaitSubtitle (0.5f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("あーもう…とにかくいったん勝つしかないわね。");
		yield return StartCoroutine (WaitSubtitle (0.73f));

		PlaySE (EventSE.Good);
		SystemMessage ("味方のパワーゲージが3増加した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));
		// The gain is applied only after the message's wait has returned, so the notice comes
		// first.
		AddSpecaPower (0, 3.0f);

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut());

		print ("end EventPlot_0303_01");
		Clean ();
	}
}
