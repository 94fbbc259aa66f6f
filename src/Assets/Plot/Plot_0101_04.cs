/*
 * Plays a dialogue between Remilia and the Tyen cast, then gives Remilia a speed buff instead of
 * the attack buff the neighbouring events grant. The coroutine steps through the fade in, the
 * entrances, six alternating lines, the buff announcement and the fade out in strict order, and
 * ends with Clean.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話霊夢VSアリス後イベント
/// レミリア・スカーレット、橙、イベント実施後レミリアバフ追加
/// </summary>
public class EventPlot_0101_04 : EventPlot {
	public EventPlot_0101_04() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0101_04");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_remilia = CreateCast(CharType.Remilia);
		EventCast cf_tyen = CreateCast(CharType.Tyen);

		// 役者配置
		cf_remilia.SetPosition(EventCast.Alignment.Outside_Left);
		cf_tyen.SetPosition(EventCast.Alignment.Outside_Right);
		cf_remilia.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		// Both MoveTo calls start together because neither is yielded, and the Wait(1.0f) below
		// matches their 1.0f duration.
		cf_tyen.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("ちょっとそこの式。\n貴方のご主人のご主人はどこにいるのかしら？", 0.3f / 4.5f);
		// Each WaitSubtitle value in this event is a single literal, not a sum. For example, 2.07f
		// follows the two-row opening line and 0.47f follows the shortest line.
		yield return StartCoroutine(WaitSubtitle(2.07f));

		// 橙
		MoveToTop(cf_tyen);
		PrintSubtitleWithSpeed("し、知らないです。知ってても教えられません！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.47f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("白玉楼のほう？", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.47f));

		// 橙
		MoveToTop(cf_tyen);
		PrintSubtitleWithSpeed("はくぎょ…違います！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.67f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("ふーん、なるほどねぇ。\nフフフ…", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.07f));

		// 橙
		MoveToTop(cf_tyen);
		PrintSubtitleWithSpeed("ち、違うったら違うんです！\n紫様は白玉楼なんかにはいません！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.00f));

		// レミリアバフ効果・SE鳴らし忘れ注意
		PlaySE(EventSE.Good);
		// The message names the speed stat as plain text, so it must be edited together with the
		// buff type on the AddBuff call below.
		SystemMessage("レミリアの移動速度が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.00f));
		// SpeedBonus gets 3.00f, far smaller than the 50.00f attack amounts elsewhere, while the
		// 30.00f argument is the same as in those events.
		AddBuff(CharType.Remilia, BuffEffect.Type.SpeedBonus, 3.00f, 30.00f);

		// 終了演出・フェードアウト
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0101_04");
		Clean();
	}
}
