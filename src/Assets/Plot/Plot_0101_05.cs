/*
 * Plays a short exchange between Meirin and the Tyen cast, then raises the allied power gauge
 * instead of buffing a single character. As in the other events, one coroutine runs the fade, the
 * entrances, the dialogue, the reward and the fade out, and finishes with Clean.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話霊夢VSアリス後イベント
/// 紅美鈴、橙、イベント実施後味方パワーゲージ上昇
/// </summary>
public class EventPlot_0101_05 : EventPlot {
	public EventPlot_0101_05() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0101_05");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_meirin = CreateCast(CharType.Meirin);
		EventCast cf_tyen = CreateCast(CharType.Tyen);

		// 役者配置
		cf_meirin.SetPosition(EventCast.Alignment.Outside_Left);
		cf_tyen.SetPosition(EventCast.Alignment.Outside_Right);
		cf_meirin.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		cf_tyen.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// 美鈴
		MoveToTop(cf_meirin);
		PrintSubtitleWithSpeed("あ、猫だ！", 0.3f / 4.5f);
		// The shortest line in this event gets the shortest pause, 0.33f.
		yield return StartCoroutine(WaitSubtitle(0.33f));

		// 橙
		MoveToTop(cf_tyen);
		PrintSubtitleWithSpeed("猫じゃないです！\nこう見えてもれっきとした式神です！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.73f));

		// 美鈴
		MoveToTop(cf_meirin);
		PrintSubtitleWithSpeed("えっ、猫じゃないのか～…？残念。\nこんなに可愛いのに（なでなで）。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.20f));

		// 橙
		MoveToTop(cf_tyen);
		PrintSubtitleWithSpeed("や、やめてください！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.67f));

		// パワーゲージ上昇・SE鳴らし忘れ注意
		PlaySE(EventSE.Good);
		// The number 3 in this message is plain text and is not taken from the AddSpecaPower
		// amount below, so the two must be edited together.
		SystemMessage("味方のパワーゲージが3上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.00f));
		// The second argument, 3.00f, is the amount announced above; the first argument, 0, is
		// passed as is.
		AddSpecaPower(0, 3.00f);

		// 終了演出・フェードアウト
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0101_05");
		Clean();
	}
}
