/*
 * Plays a scripted scene in which four characters enter from both sides, exchange seven lines of
 * dialogue, and then grant up to three save-data unlocks before fading out. PlaySub overrides the
 * EventPlot base coroutine. It drives every step by yielding on helper coroutines such as FadeIn,
 * Wait, WaitSubtitle and FadeOut, so each step begins only after the previous one has finished.
 * Cast objects are created, parked offstage and tweened into place before the dialogue window
 * opens, and Clean runs last.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0104_08 : EventPlot {
	public EventPlot_0104_08 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0104_08");
		yield return StartCoroutine (FadeIn ());
		
		
		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast remilia = CreateCast (CharType.Remilia);
		EventCast ran = CreateCast (CharType.Ran);
		EventCast tyen = CreateCast (CharType.Tyen);
		
		// Both left-side casts start from the same offstage spot, and the two right-side casts
		// share theirs. They separate only through the distinct MoveTo targets below.
		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		remilia.SetPosition (EventCast.Alignment.Outside_Left);
		ran.SetPosition (EventCast.Alignment.Outside_Right);
		tyen.SetPosition (EventCast.Alignment.Outside_Right);
		
		// None of the four MoveTo calls is yielded, so all entrances run at once. The Wait of 1.0
		// that follows matches the 1.0 passed to each tween, so the window opens only once
		// everyone is in place.
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		ran.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		tyen.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));
		
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		// Each line follows the same pattern: bring the speaker to the front, print the text, then
		// yield on WaitSubtitle so the next speaker does not start until this coroutine returns.
		MoveToTop (ran);
		PrintSubtitleWithSpeed ("ふう…参りました。");
		yield return StartCoroutine (WaitSubtitle (0.6f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("Satan always finds work for idle hands.\n" +
								"要するに小人閑居して不善を為すってことよ。" +
								"その猫にはもっと色々やらせた方が良いんじゃない？");
		yield return StartCoroutine (WaitSubtitle (4.37f));

		MoveToTop (ran);
		PrintSubtitleWithSpeed ("ご助言痛み入ります。\n" +
								"それでは、私と橙も中へお伴します。");
		yield return StartCoroutine (WaitSubtitle (1.87f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("まあいいけど。\n" +
								"キチンと働いてもらうわよ？");
		yield return StartCoroutine (WaitSubtitle (1.4f));

		MoveToTop (ran);
		PrintSubtitleWithSpeed ("お任せください。");
		yield return StartCoroutine (WaitSubtitle (0.53f));

		MoveToTop (tyen);
		PrintSubtitleWithSpeed ("お任せです！");
		yield return StartCoroutine (WaitSubtitle (0.4f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("よくわからないけど、ともかく幽々子をとっちめれば万事解決よ！");
		yield return StartCoroutine (WaitSubtitle (2.0f));
		
		// Each unlock block has its own check, so when the item is already unlocked its sound and
		// message are skipped. The save write comes only after the message has been waited on.
		if (!SaveData.IsCharUnlocked (CharType.Ran, 0)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("八雲藍が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockChar (CharType.Ran, 0);
		}
		
		if (!SaveData.IsCharUnlocked (CharType.Tyen, 0)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("橙が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockChar (CharType.Tyen, 0);
		}
		
		// The check and the write use the same pair, 1 and 5, which keeps the guard aligned with
		// what gets saved.
		if (!SaveData.IsScenarioUnlocked (1,5)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("Chapter2-6がアンロックされました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockScenario (1, 5);
		}

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0104_08");
		// Clean runs only once FadeOut has completed, because the yield above waits for it.
		Clean ();
	}
}
