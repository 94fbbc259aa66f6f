/*
 * Slides one eirin cast from off-screen right to Center, shows a single line after the window
 * opens, pauses, fades out and calls Clean, with no save-data changes.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0308_51 : EventPlot {
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0308_51");

		yield return StartCoroutine(FadeIn());

		// キャラ登録
		var eirin = CreateCast(CharType.Eirin);

		eirin.SetPosition(EventCast.Alignment.Outside_Right);

		eirin.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		//テキスト設定
		MoveToTop(eirin); PrintSubtitleWithSpeed("月の頭脳と呼ばれたこの私…。\nその知は神をも凌駕するのよ！"); yield return StartCoroutine(WaitSubtitle(1.0f));

		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print ("end EventPlot_0308_51");

		// 消去
		Clean();
	}
}
