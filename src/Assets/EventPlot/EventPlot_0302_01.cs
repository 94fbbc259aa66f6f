/*
 * Plays a short Yuyuko–Mystia exchange as one coroutine. Both casts come in from opposite sides
 * and trade six subtitle lines, with the speaker moved to the front each time. Yuyuko then gets
 * two buffs, each preceded by its own sound and system message. Every yielded step finishes before
 * the next starts, and Clean() runs last, after the fade-out.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0302_01 : EventPlot {
	
	// 博麗霊夢ルートのシナリオ
	protected override IEnumerator PlaySub(){
		print("begin EventPlot_0302_01");
		yield return StartCoroutine(FadeIn());
		EventCast yuyuko = CreateCast(CharType.Yuyuko);
		EventCast mystia = CreateCast(CharType.Mystia);
		
		// 中央左右から登場
		yuyuko.SetPosition(EventCast.Alignment.Outside_Left);
		mystia.SetPosition(EventCast.Alignment.Outside_Right);
		
		yuyuko.MoveTo(EventCast.Alignment.Mid_Left,1);
		mystia.MoveTo(EventCast.Alignment.Mid_Right,1);
		yield return StartCoroutine(Wait(1));
		
		// SubtitleWindowを開く
		yield return StartCoroutine(AutoOpenWindow());
		
		// 幽々子が手前に
		MoveToTop(yuyuko);
		PrintSubtitleWithSpeed("…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.07f));
		
		// ミスティアが手前に
		MoveToTop(mystia);
		PrintSubtitleWithSpeed("！……。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.13f));
		
		// 幽々子が手前に
		MoveToTop(yuyuko);
		PrintSubtitleWithSpeed("………。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.13f));
		
		// ミスティアが手前に
		MoveToTop(mystia);
		PrintSubtitleWithSpeed("…………。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.17f));
		
		// 幽々子が手前に
		MoveToTop(yuyuko);
		PrintSubtitleWithSpeed("…とりにく…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.23f));
		
		// ミスティアが手前に
		MoveToTop(mystia);
		PrintSubtitleWithSpeed("た、たすけてー！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.27f));
		
		// Each buff follows the same order: sound, message, wait for the message, and only then
		// AddBuff. The range and speed bonuses are applied one after the other with identical
		// numeric arguments.
		PlaySE(EventSE.Good);
		SystemMessage("西行寺幽々子の射程が上昇した！");
		yield return StartCoroutine(WaitSubtitle());
		AddBuff(CharType.Yuyuko, BuffEffect.Type.RangeBonus, 3, 30);
		
		PlaySE(EventSE.Good);
		SystemMessage("西行寺幽々子の移動速度が上昇した！");
		yield return StartCoroutine(WaitSubtitle());
		AddBuff(CharType.Yuyuko, BuffEffect.Type.SpeedBonus, 3, 30);
		
		
		
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0302_01");
		
		Clean();
	}
	
}
