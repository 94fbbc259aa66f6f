/*
 * Brings a single sakuya cast in from off-screen right to Center, prints one line once the message
 * window opens, then waits briefly, fades out and calls Clean; save data is not touched.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0308_50 : EventPlot {
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0308_50");

		yield return StartCoroutine(FadeIn());

		// キャラ登録
		var sakuya = CreateCast(CharType.Sakuya);

		sakuya.SetPosition(EventCast.Alignment.Outside_Right);

		sakuya.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		//テキスト設定
		MoveToTop(sakuya); PrintSubtitleWithSpeed("すべては我が主のため…。\nこのナイフ、あなたに見切ることができますか？");yield return StartCoroutine(WaitSubtitle(1.2f));

		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print ("end EventPlot_0308_50");

		// 消去
		Clean();
	}
}
