/*
 * Plays eight alternating lines between Sakuya and Alice, then gives Sakuya an attack buff. Each
 * step is yielded in turn. The 1.0f wait after the entrances runs before the subtitle window
 * opens, each line's pause ends before MoveToTop raises the next speaker, and Clean runs only
 * after the fade out.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話霊夢VSアリス後イベント
/// 十六夜咲夜、アリス・マーガトロイド、イベント実施後咲夜バフ追加
/// </summary>
public class EventPlot_0101_06 : EventPlot {
	public EventPlot_0101_06() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0101_06");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_sakuya = CreateCast(CharType.Sakuya);
		EventCast cf_alice = CreateCast(CharType.Alice);

		// 役者配置
		cf_sakuya.SetPosition(EventCast.Alignment.Outside_Left);
		cf_alice.SetPosition(EventCast.Alignment.Outside_Right);
		cf_sakuya.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		// Sakuya takes the left slots and Alice the right, the same layout used in the Reimu and
		// Marisa events with Alice.
		cf_alice.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// 咲夜
		MoveToTop(cf_sakuya);
		PrintSubtitleWithSpeed("あら、お久しぶりね。\nその節はどうも。", 0.3f / 4.5f);
		// The pauses in this event range from 0.47f after the shortest line to 2.20f after the
		// two-row request.
		yield return StartCoroutine(WaitSubtitle(1.27f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("ごきげんよう。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.47f));

		// 咲夜
		MoveToTop(cf_sakuya);
		PrintSubtitleWithSpeed("早速で悪いんだけど、お嬢様がお急ぎなの。\nその猫引き渡してくれる？", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.20f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("悪いけど、そうはいかないの。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(0.93f));

		// 咲夜
		MoveToTop(cf_sakuya);
		PrintSubtitleWithSpeed("あらそう。残念ね。\nあなとは趣味が合うと思っていたのだけれど。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.07f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("そんなにナイフをちらつかせておいてよく言うわね。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.60f));

		// 咲夜
		MoveToTop(cf_sakuya);
		// This is written as 0.3f/ 4.5f with no space, but the value is the same as on every other
		// line.
		PrintSubtitleWithSpeed("ああこれ？\nメイドとしての最低限の嗜みよ？ご存じない？", 0.3f/ 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.80f));

		// アリス
		MoveToTop(cf_alice);
		PrintSubtitleWithSpeed("どこの世界のメイドなのかしらね…。", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(1.13f));

		// 咲夜バフ効果・SE鳴らし忘れ注意
		PlaySE(EventSE.Good);
		SystemMessage("十六夜咲夜の攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.00f));
		// AttackBonus 50.00f with 30.00f matches the Reimu and Marisa buffs earlier in this
		// chapter.
		AddBuff(CharType.Sakuya, BuffEffect.Type.AttackBonus, 50.00f, 30.00f);

		// 終了演出・フェードアウト
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0101_06");
		Clean();
	}
}
