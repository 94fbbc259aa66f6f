/*
 * Plays a Reimu–Keine exchange that ends with a penalty for Reimu. Both casts come to the middle
 * and alternate three lines. The scene then plays the Bad sound, shows the lowering message,
 * waits, and applies the buff before fading out and calling Clean().
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0303_00 : EventPlot {
	
	// 博麗霊夢ルートのシナリオ
	protected override IEnumerator PlaySub(){
		print("begin EventPlot_0303_00");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast keine = CreateCast(CharType.Keine);
		
		// 中央左右から登場
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		keine.SetPosition(EventCast.Alignment.Outside_Left);
		
		reimu.MoveTo(EventCast.Alignment.Mid_Left,1);
		keine.MoveTo(EventCast.Alignment.Mid_Right,1);
		yield return StartCoroutine(Wait(1));
		
		// SubtitleWindowを開く
		yield return StartCoroutine(AutoOpenWindow());
		
		// 霊夢が手前に
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("だーかーらー、あいつらがいきなり…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.6f));
		
		// けーねが手前に
		MoveToTop(keine);
		PrintSubtitleWithSpeed("ええい、まだ言うか！\nいくら妖怪とは言え、罪なき生徒たちに狼藉を働くとは不届き千万！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.43f));
		
		// 霊夢が手前に
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("だめだわ、こりゃ…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.33f));
		PlaySE(EventSE.Bad);
		SystemMessage("博麗霊夢の攻撃力が低下した！");
		yield return StartCoroutine(WaitSubtitle());
		// The first numeric argument is negative here, the only negative value passed to AddBuff
		// in these scenes. The same buff call thus lowers attack, matching the Bad sound and the
		// message shown before it.
		AddBuff(CharType.Reimu, BuffEffect.Type.AttackBonus, -20, 50);
		
		
		
		
		
		
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0303_00");
		
		Clean();
	}
	
}
