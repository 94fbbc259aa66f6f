/*
 * Shows a single line from Alice, standing alone at the Center slot, then fades out and calls
 * Clean. No reward is applied.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話アリス離脱台詞
/// アリス・マーガトロイド
/// </summary>
public class EventPlot_0101_50 : EventPlot {
	public EventPlot_0101_50() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0101_50");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_alice = CreateCast(CharType.Alice);

		// 役者配置
		cf_alice.SetPosition(EventCast.Alignment.Outside_Right);
		// With only one cast on screen, Alice moves from Outside_Right straight to Center.
		cf_alice.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("さあ、お行きなさい…。\n私の可愛いお人形…。", 0.3f / 4.5f);
		// 1.20f + 0.27f gives a 1.47f pause for this two-row line.
		yield return StartCoroutine(WaitSubtitle(1.20f + 0.27f));

		// 終了演出・フェードアウト
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0101_50");
		Clean();
	}
}
