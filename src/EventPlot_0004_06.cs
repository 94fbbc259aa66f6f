/*
 * Plays a five-character scene that ends in several save-data unlocks. Reimu and Marisa start
 * off-screen left, while Remilia, Sakuya and Frandre start off-screen right. Four of them slide in
 * at once, but Frandre stays hidden until after the third line, when she moves to Center. After
 * the dialogue, four characters at index 0 and scenario (0, 5) are each unlocked in turn. Each of
 * these five unlocks only happens if the save does not already hold it. The scene ends with a
 * fade-out and Clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventPlot_0004_06 : EventPlot {
	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0004_06");

		yield return StartCoroutine (FadeIn ());

		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast marisa = CreateCast (CharType.Marisa);

		EventCast remilia = CreateCast (CharType.Remilia);
		EventCast sakuya = CreateCast (CharType.Sakuya);
		EventCast frandre = CreateCast (CharType.Frandre);

		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		// Both left-side casts start at the same off-screen point, and the MoveTo calls below
		// spread them to Mid_Left and Left.
		marisa.SetPosition (EventCast.Alignment.Outside_Left);
		remilia.SetPosition (EventCast.Alignment.Outside_Right);
		sakuya.SetPosition (EventCast.Alignment.Outside_Right);
		// Frandre is placed off-screen now but gets no MoveTo yet, so she is absent from the
		// opening exchange.
		frandre.SetPosition (EventCast.Alignment.Outside_Right);

		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		marisa.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		sakuya.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("とまあこんな感じね。\nご感想は？", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.07f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed("1回だけじゃなんともね…。\nでも、ちょっとは面白くなりそうね。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.03f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed("でしょ？じゃ、だいたいデータは取れたし、そろそろ失礼しようかしら。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.2f));


		// Frandre's entrance is a separate move, and the 1.0 s wait that follows lets it finish
		// before her line is printed.
		frandre.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));

		MoveToTop (frandre);
		PrintSubtitleWithSpeed("あははは、ちょっと待ってよ！\nせっかく来たんだから、私とも遊んでいってよ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (2.47f));

		MoveToTop (marisa);
		PrintSubtitleWithSpeed("ま、こうなるよな…。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.67f));

		// Each unlock block checks before it writes, so a replay shows none of the messages
		// already earned. Each shown message is followed by a yield before the matching Unlock
		// call runs. For example, a save that already has Remilia and Sakuya skips straight to the
		// Patchouli check.
		if(!SaveData.IsCharUnlocked(CharType.Remilia, 0)){
			PlaySE(EventSE.Unlock);
			SystemMessage("レミリアが使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0f));
			SaveData.UnlockChar (CharType.Remilia, 0);
		}
		if(!SaveData.IsCharUnlocked(CharType.Sakuya, 0)){
			PlaySE(EventSE.Unlock);
			SystemMessage("十六夜咲夜が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0f));
			SaveData.UnlockChar (CharType.Sakuya, 0);
		}
		if(!SaveData.IsCharUnlocked(CharType.Patchouli, 0)){
			PlaySE(EventSE.Unlock);
			SystemMessage("パチュリーが使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0f));
			SaveData.UnlockChar (CharType.Patchouli, 0);
		}
		if(!SaveData.IsCharUnlocked(CharType.Koakuma, 0)){
			PlaySE(EventSE.Unlock);
			SystemMessage("小悪魔が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0f));
			SaveData.UnlockChar (CharType.Koakuma, 0);
		}
		// The scenario unlock uses the same guard pattern, applied to the pair (0, 5) through
		// IsScenarioUnlocked and UnlockScenario.
		if(!SaveData.IsScenarioUnlocked(0, 5)){
			PlaySE(EventSE.Unlock);
			SystemMessage("Chapter1-6がアンロックされました。");
			yield return StartCoroutine (WaitSubtitle (0f));
			SaveData.UnlockScenario (0, 5);
		}

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0004_06");
		Clean ();
	}
}
