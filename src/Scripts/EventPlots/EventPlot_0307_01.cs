/*
 * Plays a two-cast scene in which reimu enters from Outside_Left and yukari from Outside_Right.
 * Five lines alternate between them, and the scene ends by showing a message, adding 3 through
 * AddSpecaPower with first argument 0, fading out and calling Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0307_01 : EventPlot
{
	override protected IEnumerator PlaySub()
	{
		print ("begin EventPlot_0307_01");

		yield return StartCoroutine (FadeIn ());

		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast yukari = CreateCast (CharType.Yukari);

		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		yukari.SetPosition (EventCast.Alignment.Outside_Right);

		// Both moves start at once without yielding, and the Wait(1) below matches their value of
		// 1.
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
		yukari.MoveTo (EventCast.Alignment.Mid_Right , 1, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1));

		yield return StartCoroutine (AutoOpenWindow ());

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("今朝のあんたの「約束」ってのはこのことだったのね！");

		yield return StartCoroutine (WaitSubtitle (0.83f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed ("たしかに永琳と会う約束があったけど、異変なんて冗談じゃないわ！");

		yield return StartCoroutine (WaitSubtitle (1.03f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("じゃあ永琳に何を作らせてたっていうのよ。");

		yield return StartCoroutine (WaitSubtitle (0.67f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed ("そ、それは…。");

		yield return StartCoroutine (WaitSubtitle (0.23f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("ほら見なさい。\n答えられないじゃない。\nさあ、成敗してあげるわ！");

		yield return StartCoroutine (WaitSubtitle (1.13f));

		// The gain of 3 is applied only after WaitSubtitle returns for this message, so the
		// message comes before the change.
		PlaySE (EventSE.Good);
		SystemMessage ("味方のパワーゲージが3増加した！");

		yield return StartCoroutine (WaitSubtitle ());

		AddSpecaPower (0, 3);

		yield return StartCoroutine (Wait (0.5f));

		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0307_01");

		Clean ();
	}
}
