/*
 * Plays a Letty–Cirno dialogue and, on first viewing, unlocks a Letty variant in the save data.
 * The scene fades in, brings both casts to the middle and alternates four lines, bringing each
 * speaker forward. It checks the save before any unlock sound or message, then waits, fades out
 * and calls Clean().
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0302_03 : EventPlot {
	
	// 博麗霊夢ルートのシナリオ
	protected override IEnumerator PlaySub(){
		print("begin EventPlot_0302_03");
		yield return StartCoroutine(FadeIn());
		EventCast letty = CreateCast(CharType.Letty);
		EventCast cirno = CreateCast(CharType.Cirno);
		
		// 中央左右から登場
		letty.SetPosition(EventCast.Alignment.Outside_Left);
		cirno.SetPosition(EventCast.Alignment.Outside_Right);
		
		letty.MoveTo(EventCast.Alignment.Mid_Left,1);
		cirno.MoveTo(EventCast.Alignment.Mid_Right,1);
		yield return StartCoroutine(Wait(1));
		
		// SubtitleWindowを開く
		yield return StartCoroutine(AutoOpenWindow());
		
		// チルノが手前に
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("あ、レティ！\nレティはそっちにつくのね！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.7f));
		
		// レティが手前に
		MoveToTop(letty);
		PrintSubtitleWithSpeed("いや、チルノ…。\nいきなり襲ってきたのはそっちで…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.9f));
		
		// チルノが手前に
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("ひどい！\nあたいとレティの友情もこれまでね！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.77f));
		
		// レティが手前に
		MoveToTop(letty);
		PrintSubtitleWithSpeed("あのね…チルノ…。\n（まあ、どうせ終わったら忘れてるからいいか…）。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.17f));
		
		// The IsCharUnlocked guard makes the unlock one-time: on a replay the sound and message
		// are skipped. UnlockChar is written only after the message has been waited on.
		if(!SaveData.IsCharUnlocked(CharType.Letty, 1)){
			PlaySE(EventSE.Unlock);
			SystemMessage("レティ★が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle());
			SaveData.UnlockChar(CharType.Letty, 1);
		}

		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0302_03");
		
		Clean();
	}
	
}
