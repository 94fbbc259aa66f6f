/*
 * Plays a short three-cast exchange, then grants two character unlocks and one scenario unlock,
 * each only if save data does not already hold it. The character checks and unlocks pass a second
 * argument of 1. Each block plays a sound and shows a message before it writes the save.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0308_00 : EventPlot {
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0308_00");

		yield return StartCoroutine(FadeIn());

		// キャラ登録
		var eirin = CreateCast(CharType.Eirin);
		var sakuya = CreateCast(CharType.Sakuya);
		var keine = CreateCast(CharType.Keine);

		eirin.SetPosition(EventCast.Alignment.Outside_Left);
		sakuya.SetPosition(EventCast.Alignment.Outside_Left);
		keine.SetPosition(EventCast.Alignment.Outside_Right);

		eirin.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		sakuya.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		keine.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		//テキスト設定
		MoveToTop(eirin); PrintSubtitleWithSpeed("さすがですね…。完敗です。");yield return StartCoroutine(WaitSubtitle(0.43f));
		MoveToTop(sakuya); PrintSubtitleWithSpeed("だが、次でお待ちの方々は、我々とは格が違います。"); yield return StartCoroutine(WaitSubtitle(0.8f));
		MoveToTop(keine); PrintSubtitleWithSpeed("十分気をつけるといい。\nなに、お前ならきっと勝てるさ。"); yield return StartCoroutine(WaitSubtitle(0.93f));

		// The second argument must be the same in IsCharUnlocked and UnlockChar; otherwise the
		// check never turns true and the message repeats on every play.
		if(!SaveData.IsCharUnlocked(CharType.Udonge, 1)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("優曇華院★が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockChar(CharType.Udonge, 1);
		}
		
		if(!SaveData.IsCharUnlocked(CharType.Eirin, 1)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("八意永琳★が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockChar(CharType.Eirin, 1);
		}

		if(!SaveData.IsScenarioUnlocked(3, 9)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("ExtraChapter2がアンロックされました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockScenario(3, 9);
		}

		yield return StartCoroutine(Wait(0.5f));
		
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0308_00");
		
		// 消去
		Clean();
	}
}
