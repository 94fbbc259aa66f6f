/*
 * Plays a dialogue between Marisa and Alice, then gives Marisa an attack buff. Each yield waits
 * for its coroutine, so the fade in, the entrances, the six alternating lines and the buff run
 * strictly in sequence. Clean is called last, after the fade out.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話霊夢VSアリス後イベント
/// 霧雨魔理沙、アリス・マーガトロイド、イベント実施後魔理沙バフ追加
/// </summary>
public class EventPlot_0101_03 : EventPlot {
	public EventPlot_0101_03() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0101_03");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_marisa = CreateCast(CharType.Marisa);
		EventCast cf_alice = CreateCast(CharType.Alice);

		// 役者配置
		cf_marisa.SetPosition(EventCast.Alignment.Outside_Left);
		cf_alice.SetPosition(EventCast.Alignment.Outside_Right);
		// Marisa enters from the left and Alice from the right. Neither move is yielded, so the
		// Wait(1.0f) below is what holds the script for the 1.0f the moves are given.
		cf_marisa.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		cf_alice.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// 魔理沙
		MoveToTop(cf_marisa);
		// The embedded \n splits this line into two rows of subtitle text.
		PrintSubtitleWithSpeed("おう、アリスじゃないか。\n何してんだ？", 0.3f / 4.5f);
		// 2.0f - 0.73f gives 1.27f, and the subtracted 0.73f is the same value Alice's reply waits
		// below.
		yield return StartCoroutine(WaitSubtitle(2.0f - 0.73f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("ちょっと成り行きでね。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.73f));

		// 魔理沙
		MoveToTop(cf_marisa);
		PrintSubtitleWithSpeed("ふーん。\nとりあえずそこ通してもらえるか？", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.40f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("悪いけど、今日はそういう訳にはいかないの。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.40f));

		// 魔理沙
		MoveToTop(cf_marisa);
		PrintSubtitleWithSpeed("ほー、私とやろうってのかい？\nその心意気だけは褒めてやるぜ、アリス。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.27f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("あなたとやりあうのも久しぶりね。\n楽しみましょう？", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.67f));

		// 魔理沙バフ効果・SE鳴らし忘れ注意
		PlaySE(EventSE.Good);
		SystemMessage("霧雨魔理沙の攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.00f));
		// These are the same values as Reimu's buff in EventPlot_0101_02, AttackBonus 50.00f with
		// 30.00f. Each event passes its own literals, so changing one event's numbers leaves the
		// other unchanged.
		AddBuff(CharType.Marisa, BuffEffect.Type.AttackBonus, 50.00f, 30.00f);

		// 終了演出・フェードアウト
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0101_03");
		Clean();
	}
}
