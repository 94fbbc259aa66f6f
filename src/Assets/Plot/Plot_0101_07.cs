/*
 * Closes the Reimu versus Alice fight with a three-cast dialogue, then unlocks Alice as a usable
 * character and unlocks a scenario entry in the save data. Reimu and Remilia share the left side,
 * and Alice stands alone on the right. Each unlock is guarded by a check, so its sound and message
 * play only while that item is still locked. When both are already unlocked, the script goes
 * straight from the last line to the fade out.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話霊夢VSアリス終了イベント
/// 博麗霊夢、レミリア・スカーレット、アリス・マーガトロイド、アリス使用可能フラグを立てる
/// </summary>
public class EventPlot_0101_07 : EventPlot {
	public EventPlot_0101_07() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0101_07");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_reimu = CreateCast(CharType.Reimu);
		EventCast cf_remilia = CreateCast(CharType.Remilia);
		EventCast cf_alice = CreateCast(CharType.Alice);

		// 役者配置
		cf_reimu.SetPosition(EventCast.Alignment.Outside_Left);
		// Reimu and Remilia both start at Outside_Left and then move to different slots below,
		// Mid_Left and Left.
		cf_remilia.SetPosition(EventCast.Alignment.Outside_Left);
		cf_alice.SetPosition(EventCast.Alignment.Outside_Right);
		cf_reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		cf_remilia.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		cf_alice.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("く…。\nやっぱり強いわね、霊夢。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.07f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("なんでまたあんなのに肩入れしたのよ。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.20f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("人形劇に使えそうな絵本を持ってたから。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.27f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("Haste is from the devil.\n急ぐのは悪魔譲りって言ってね。今の霊夢は慌てすぎなのよ。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.73f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("あんたが急かしたからでしょうが…ってあの式は？", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.53f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("もうとっくの昔に逃げ出してったわよ。\n…って、まだ絵本もらってないわよ！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.40f));

		// レミリア
		MoveToTop(cf_remilia);
		PrintSubtitleWithSpeed("一緒にいらっしゃい、人形使い。\n求めるものはこの先にあるわ。", 0.3f / 4.5f);
		// 1.40f + 0.60f gives a 2.00f pause before the unlock steps begin.
		yield return StartCoroutine(WaitSubtitle(1.40f + 0.60f));

		// フラグ
		if (!SaveData.IsCharUnlocked(CharType.Alice, 0)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("アリスが使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.00f));
			// The unlock is written only after the message wait, so the save data changes after
			// the player has been told.
			SaveData.UnlockChar(CharType.Alice, 0);
		}
		// The scenario is identified by (1, 2), and the message text is written out separately, so
		// both must be changed together if the target changes.
		if (!SaveData.IsScenarioUnlocked(1, 2)) {
			PlaySE(EventSE.Unlock);
			SystemMessage("Chapter2-3がアンロックされました。");
			yield return StartCoroutine(WaitSubtitle(0.00f));
			SaveData.UnlockScenario(1, 2);
		}

		// 終了演出・フェードアウト
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0101_07");
		Clean();
	}
}
