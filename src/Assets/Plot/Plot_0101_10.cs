/*
 * Plays a checkpoint scene with four casts in which the layout changes mid-dialogue. Letty leaves
 * to the left as Tyen enters on the right, Tyen then flees, and Reimu and Remilia exit to the
 * right before the fade. Each rearrangement is followed by a Wait at least as long as the moves
 * before it. No buff or unlock is applied, and the coroutine ends with Clean after the fade out.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話チェックポイントイベント
/// 博麗霊夢、レミリア・スカーレット、レティ・ホワイトロック、橙
/// </summary>
public class EventPlot_0101_10 : EventPlot {
	public EventPlot_0101_10() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0101_10");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_reimu = CreateCast(CharType.Reimu);
		EventCast cf_remilia = CreateCast(CharType.Remilia);
		EventCast cf_letty = CreateCast(CharType.Letty);
		EventCast cf_tyen = CreateCast(CharType.Tyen);

		// 役者位置指定
		cf_reimu.SetPosition(EventCast.Alignment.Outside_Left);
		cf_remilia.SetPosition(EventCast.Alignment.Outside_Left);
		cf_letty.SetPosition(EventCast.Alignment.Outside_Left);
		// Tyen is placed off-screen on the right but gets no MoveTo here, so it stays at
		// Outside_Right until the layout change below.
		cf_tyen.SetPosition(EventCast.Alignment.Outside_Right);
		cf_reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		cf_remilia.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		// Letty starts from Outside_Left like the other two but ends in the Right slot, which Tyen
		// takes over later.
		cf_letty.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("ほら、見通し悪いんだからちゃんと道案内してよ？", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.53f));

		// レティ
		MoveToTop(cf_letty);
		PrintSubtitleWithSpeed("えーん、早く帰してよぅ…。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.87f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("霊夢は人間だから遠目は効かないから仕方ないの。\n悪いけど、頼むわね。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.27f));

		// レティ
		MoveToTop(cf_letty);
		PrintSubtitleWithSpeed("そんなぁ…\nって、あそこにいるのは…？", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.27f));

		// レイアウト変更・橙登場
		cf_letty.MoveTo(EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
		cf_tyen.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("紫の式の式じゃない。\nおーい、ちょっとそこのアナタ…。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.8f));

		// 橙威嚇
		MoveToTop(cf_tyen);
		PrintSubtitleWithSpeed("！！", 0.3f / 4.5f);
		// This two-character line gets only 0.07f before Tyen's exit starts.
		yield return StartCoroutine(WaitSubtitle(0.07f));

		// The exit is given 0.5f but the script waits 1.0f, so Reimu's next line starts 0.5f after
		// the move's set duration.
		cf_tyen.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("あ、すごい勢いで逃げ出したわ！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.0f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("逃げられると追いたくなるわよねえ…。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.2f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("いくわよ！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.33f));

		// 霊夢ら退場
		cf_reimu.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		cf_remilia.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		// Reimu and Remilia exit together in 0.5f. This matching wait is the only one before
		// FadeOut, whereas the other events add a separate Wait(0.5f) at that point.
		yield return StartCoroutine(Wait(0.5f));

		// 終了演出・フェードアウト
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0101_10");
		Clean();
	}
}
