/*
 * Moves one keine cast from Outside_Right to Center, prints one line after the message window
 * opens, then waits, fades out and calls Clean; nothing is saved.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0308_52 : EventPlot {
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0308_52");

		yield return StartCoroutine(FadeIn());

		// キャラ登録
		var keine = CreateCast(CharType.Keine);

		keine.SetPosition(EventCast.Alignment.Outside_Right);

		keine.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		//テキスト設定
		MoveToTop(keine); PrintSubtitleWithSpeed("満月の夜こそ私の時間…。\nさあ、この力に抗えるか？");yield return StartCoroutine(WaitSubtitle(0.87f));

		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print ("end EventPlot_0308_52");

		// 消去
		Clean();
	}
}
