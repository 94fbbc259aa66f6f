/*
 * Shows a single line from Lilywhite, then applies five buffs one after another to
 * BuffTarget.EnemyParty2. Each buff repeats the same steps before its AddBuff call: a sound, a
 * message and a zero-length subtitle wait. The player therefore sees five announcements in
 * sequence. The script ends with the usual wait, fade out and Clean.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 第一話リリーホワイト突然の変身
/// リリーホワイト、エネミーバフ
/// </summary>
public class EventPlot_0102_01 : EventPlot {
	public EventPlot_0102_01() : base() {}

	// Plotを継承して、必ずこのPlaySubを実装する
	protected override IEnumerator PlaySub () {
		print("begin EventPlot_0102_01");

		// 開始演出・フェードイン
		yield return StartCoroutine(FadeIn());

		// 役者生成
		EventCast cf_lilywhite = CreateCast(CharType.Lilywhite);

		// 役者位置指定
		cf_lilywhite.SetPosition(EventCast.Alignment.Outside_Right);
		cf_lilywhite.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);

		// 少し待つ
		yield return StartCoroutine(Wait(1.0f));

		// 自動字幕ウィンドウを開く
		yield return StartCoroutine(AutoOpenWindow(0.5f));

		// リリー
		MoveToTop(cf_lilywhite);
		PrintSubtitleWithSpeed("春です！春なんです！\n誰がなんと言っても春ですよ～～～～～～～～！\nあははははは！", 0.3f / 4.5f);
		yield return StartCoroutine(WaitSubtitle(2.80f));

		// リリーバフ追加
		/* バフ効果は以下から選択(複数実行可能)
		- 攻撃力(AttackBonus)
		- 防御力(DefenseBonus)
		- 知力(IntellectBonus)
		- 移動速度(RangeBonus)
		- 射程(SpeedBonus)
		*/
		// 攻撃力バフ
		PlaySE(EventSE.Good);
		SystemMessage("リリーホワイトの攻撃力が大幅に上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.00f));
		// This AddBuff overload takes a BuffTarget instead of a CharType. All five calls pass
		// EnemyParty2 with 125.00f as the last argument.
		AddBuff(BuffTarget.EnemyParty2, BuffEffect.Type.AttackBonus, 300.00f, 125.00f);
		// 防御力バフ
		PlaySE(EventSE.Good);
		SystemMessage("リリーホワイトの防御力が大幅に上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.00f));
		AddBuff(BuffTarget.EnemyParty2, BuffEffect.Type.DefenseBonus, 300.00f, 125.00f);
		// 知力バフ
		PlaySE(EventSE.Good);
		SystemMessage("リリーホワイトの知力が大幅に上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.00f));
		// The first three stat buffs use 300.00f, six times the 50.00f attack amounts given to
		// allies in the earlier events.
		AddBuff(BuffTarget.EnemyParty2, BuffEffect.Type.IntellectBonus, 300.00f, 125.00f);
		// 移動速度バフ
		PlaySE(EventSE.Good);
		SystemMessage("リリーホワイトの移動速度が大幅に上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.00f));
		// The RangeBonus and SpeedBonus calls use 5.00f instead of 300.00f.
		AddBuff(BuffTarget.EnemyParty2, BuffEffect.Type.RangeBonus, 5.00f, 125.00f);
		// 射程拡張バフ
		PlaySE(EventSE.Good);
		SystemMessage("リリーホワイトの射程が大幅に上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.00f));
		AddBuff(BuffTarget.EnemyParty2, BuffEffect.Type.SpeedBonus, 5.00f, 125.00f);

		// 終了演出・フェードアウト
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0102_01");
		Clean();
	}
}
