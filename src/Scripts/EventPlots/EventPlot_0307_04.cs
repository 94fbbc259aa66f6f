/*
 * Plays a short exchange between yuuka and yukari. When SaveData reports yuuka not yet unlocked at
 * 1, it shows an unlock message and records the unlock, then fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0307_04 : EventPlot
{
	override protected IEnumerator PlaySub()
	{
		print ("begin EventPlot_0307_04");

		yield return StartCoroutine (FadeIn ());

		EventCast yuuka = CreateCast (CharType.Yuuka);
		EventCast yukari = CreateCast (CharType.Yukari);

		yuuka.SetPosition (EventCast.Alignment.Outside_Left);
		yukari.SetPosition (EventCast.Alignment.Outside_Right);

		// Both moves start together without yielding, and Wait(1) below matches their value of 1.
		yuuka.MoveTo (EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
		yukari.MoveTo (EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1));

		yield return StartCoroutine (AutoOpenWindow ());

		MoveToTop (yuuka);
		PrintSubtitleWithSpeed ("お久しぶりね、紫。");

		yield return StartCoroutine (WaitSubtitle (0.3f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed ("幽香…。");

		yield return StartCoroutine (WaitSubtitle (0.13f));

		MoveToTop (yuuka);
		PrintSubtitleWithSpeed ("あなた、少し腕が鈍ったんじゃない？\n裏側であれこれやるのもいいけど、たまにはちゃんとした戦いもやっておかないと…肝心な時に恥をかくわよ？");

		yield return StartCoroutine (WaitSubtitle (2.3f));

		// yuuka speaks two lines in a row. The second gets its own MoveToTop and a wait of 0.23,
		// against 2.3 for the long line before it.
		MoveToTop (yuuka);
		PrintSubtitleWithSpeed ("今みたいにね。");

		yield return StartCoroutine (WaitSubtitle (0.23f));

		MoveToTop (yukari);
		PrintSubtitleWithSpeed ("…ふん、ご高説、ありがたく承っておくわ。");

		yield return StartCoroutine (WaitSubtitle (0.67f));

		// On a replay where yuuka is already unlocked, the sound, message and UnlockChar are all
		// skipped, and the script goes straight to Wait(0.5) and the fade.
		if (!SaveData.IsCharUnlocked (CharType.Yuuka , 1))
		{
			PlaySE (EventSE.Unlock);
			SystemMessage ("風見幽香★が使用可能になりました。");

			yield return StartCoroutine (WaitSubtitle ());

			SaveData.UnlockChar (CharType.Yuuka , 1);
		}

		yield return StartCoroutine (Wait (0.5f));

		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0307_04");

		Clean ();
	}
}
