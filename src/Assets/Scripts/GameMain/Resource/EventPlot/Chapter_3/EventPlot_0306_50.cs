/*
 * Plays a one-line pre-duel scene in which Kaguya alone slides from the right edge to Center,
 * speaks once after the usual fade and window steps, then fades out and Clean is called.
 */
using System.Collections;
using UnityEngine;

// ★デュエル前
public class EventPlot_0306_50 : EventPlot {
	protected override IEnumerator PlaySub() {
		const float s = 0.06666667f;
		print("begin EventPlot_0306_50");
		
		yield return StartCoroutine(FadeIn());
		
		// キャストの配置
		
		EventCast kaguya = CreateCast(CharType.Kaguya);
		kaguya.SetPosition(EventCast.Alignment.Outside_Right);
		kaguya.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		
		
		// ウィンドウが開くまで少し待つ
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("わたしの天井を喰らえ～！", s);
		// 0.7f-0.3f gives 0.4 for the scene's single line.
		yield return StartCoroutine(WaitSubtitle(0.7f-0.3f));
		
		
		// 0.5秒待ってフェードアウトして終了
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0306_50");
		Clean();
	}
}
