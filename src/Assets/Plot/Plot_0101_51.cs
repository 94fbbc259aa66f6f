/*
 * Shows a single line from the Tyen cast, standing alone at Center, then fades out and calls
 * Clean. Nothing is buffed or unlocked.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話橙敗北台詞
/// 橙
/// </summary>
public class EventPlot_0101_51 : EventPlot {
	public EventPlot_0101_51() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0101_51");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_tyen = CreateCast(CharType.Tyen);

		// 役者配置
		cf_tyen.SetPosition(EventCast.Alignment.Outside_Right);
		// The Tyen cast moves from Outside_Right to Center over 1.0f, and the Wait(1.0f) below
		// covers that move.
		cf_tyen.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// 橙
		MoveToTop(cf_tyen);
		PrintSubtitleWithSpeed("スピードなら誰にも負けないです！", 0.3f / 4.5f);
		// 0.80f + 0.27f gives a 1.07f pause.
		yield return StartCoroutine(WaitSubtitle(0.80f + 0.27f));

		// 終了演出・フェードアウト
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0101_51");
		Clean();
	}
}
