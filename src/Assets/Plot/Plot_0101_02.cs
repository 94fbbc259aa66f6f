/*
 * Plays a short scripted exchange between Reimu and Alice, then gives Reimu an attack buff.
 * PlaySub runs as one coroutine: fade in, create and slide in both casts, open the subtitle
 * window, alternate the lines, announce and apply the buff, then fade out and call Clean. Each
 * yielded helper finishes before the next step starts, so the order of the lines here is the order
 * they run in.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話霊夢VSアリス前イベント
/// 博麗霊夢、アリス・マーガトロイド、イベント実施後霊夢バフ追加
/// </summary>
public class EventPlot_0101_02 : EventPlot {
	public EventPlot_0101_02() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0101_02");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_reimu = CreateCast(CharType.Reimu);
		EventCast cf_alice = CreateCast(CharType.Alice);

		// 役者配置
		cf_reimu.SetPosition(EventCast.Alignment.Outside_Left);
		cf_alice.SetPosition(EventCast.Alignment.Outside_Right);
		// Neither MoveTo is yielded, so both casts start sliding in together, and the Wait(1.0f)
		// below runs for the same 1.0f given to each move.
		cf_reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		cf_alice.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// 霊夢
		MoveToTop(cf_reimu);
		// 0.3f / 4.5f evaluates to about 0.0667 and is passed unchanged with every line in these
		// events.
		PrintSubtitleWithSpeed("あら、ここには魔理沙はいないわよ。", 0.3f / 4.5f);
		// The pause is written as a difference: 2.0f - 0.87f gives 1.13f.
		yield return StartCoroutine(WaitSubtitle(2.0f - 0.87f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("ま、魔理沙の話なんてしてないでしょ！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.87f + 0.33f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("あっそ。で、なんであの式に肩入れしてるの？", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.07f + 0.33f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("あの式が持っていた絵本が気になっただけよ！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.33f + 0.07f));

		// 霊夢
		MoveToTop(cf_reimu);
		PrintSubtitleWithSpeed("ふーん…。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.33f));

		// 霊夢バフ効果・SE鳴らし忘れ注意
		PlaySE(EventSE.Good);
		SystemMessage("博麗霊夢の攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.00f));
		// The buff is applied only after the sound, the message and the zero-length subtitle wait,
		// so the stat change comes after the announcement.
		AddBuff(CharType.Reimu, BuffEffect.Type.AttackBonus, 50.00f, 30.00f);

		// 終了演出・フェードアウト
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0101_02");
		Clean();
	}
}
