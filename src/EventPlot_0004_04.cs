/*
 * Plays a post-battle dialogue that rewards Marisa. After four alternating lines, a sound and a
 * message announce an intellect rise, and AddBuff applies it with 50f and 125f. The scene then
 * checks the save data for a Marisa unlock at index 1. If that unlock is missing, it announces it
 * and records it before the closing fade-out and Clean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventPlot_0004_04 : EventPlot {
	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0004_04");

		yield return StartCoroutine (FadeIn ());

		EventCast marisa = CreateCast (CharType.Marisa);
		EventCast patchouli = CreateCast (CharType.Patchouli);
		marisa.SetPosition (EventCast.Alignment.Outside_Left);
		patchouli.SetPosition (EventCast.Alignment.Outside_Right);
		marisa.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		patchouli.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1.0f));
		yield return StartCoroutine (AutoOpenWindow (0.5f));

		MoveToTop (marisa);
		PrintSubtitleWithSpeed("よっしゃ、やったぜ！", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.67f));

		MoveToTop (patchouli);
		PrintSubtitleWithSpeed("く…油断したわ。", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (0.53f));

		MoveToTop (marisa);
		PrintSubtitleWithSpeed("パチュリーを倒したから、魔導書三冊頂いてくぜ！", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.53f));

		MoveToTop (patchouli);
		PrintSubtitleWithSpeed("ちょ、ちょっと。\nそんな約束してないわよ！", 0.066666666666f);
		yield return StartCoroutine (WaitSubtitle (1.4f));

		PlaySE(EventSE.Good);
		SystemMessage("霧雨魔理沙の知力が上昇した！");
		yield return StartCoroutine (WaitSubtitle (0f));
		AddBuff (CharType.Marisa, BuffEffect.Type.IntellectBonus, 50f, 125f);
		// The unlock is guarded by IsCharUnlocked, so its sound, message and UnlockChar happen
		// only while the save does not yet have Marisa at index 1. On a replay the whole block is
		// skipped, but the buff above is still applied on every play.
		if(!SaveData.IsCharUnlocked(CharType.Marisa, 1)){
			PlaySE(EventSE.Unlock);
			SystemMessage("霧雨魔理沙★が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0f));
			SaveData.UnlockChar (CharType.Marisa, 1);
		}

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0004_04");
		Clean ();
	}
}
