/*
 * Opens a battle-side event. Kaguya slides to the center and speaks one line, then a series of
 * system messages each announce a change that is applied right after that message's wait returns.
 * The first change adds 12 to the power gauge at index 1, which its message names as the enemy
 * side. The rest are nine AddBuff calls: attack, defense and intellect for each of three
 * characters, all with the same 200.0f and 100.0f arguments. Only Kaguya is put on stage; the
 * other two buffed characters never get an EventCast.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0306_00 : EventPlot
{
	public EventPlot_0306_00()
	{
	}
	
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0306_00");
		yield return StartCoroutine(FadeIn());
		EventCast kaguya = CreateCast(CharType.Kaguya);
		kaguya.SetPosition(EventCast.Alignment.Outside_Right);
		kaguya.MoveTo(EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		// 輝夜「よ～し、それじゃいくわよ～！」
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("よ～し、それじゃいくわよ～！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.47f));
		
		// システム「敵のパワーゲージが12増加した！」
		PlaySE(EventSE.Good);
		SystemMessage("敵のパワーゲージが12増加した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		// The 12.0f passed here matches the 12 stated in the message just before it, so change
		// both together.
		AddSpecaPower(1, 12.0f);
		
		// システム「蓬莱山輝夜の攻撃力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("蓬莱山輝夜の攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		// Each character gets messages and buffs in the same order: attack, defense, intellect.
		// Every AddBuff sits directly under its own message, so editing one without the other
		// leaves the shown text and the applied effect out of step.
		AddBuff(CharType.Kaguya, BuffEffect.Type.AttackBonus, 200.0f, 100.0f);
		
		// システム「蓬莱山輝夜の防御力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("蓬莱山輝夜の防御力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		AddBuff(CharType.Kaguya, BuffEffect.Type.DefenseBonus, 200.0f, 100.0f);
		
		// システム「蓬莱山輝夜の知力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("蓬莱山輝夜の知力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		AddBuff(CharType.Kaguya, BuffEffect.Type.IntellectBonus, 200.0f, 100.0f);
		
		// システム「優曇華院の攻撃力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("優曇華院の攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		// Udonge and Tewi are buffed even though no cast was created for them. AddBuff takes only
		// a CharType, not an EventCast.
		AddBuff(CharType.Udonge, BuffEffect.Type.AttackBonus, 200.0f, 100.0f);
		
		// システム「優曇華院の防御力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("優曇華院の防御力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		AddBuff(CharType.Udonge, BuffEffect.Type.DefenseBonus, 200.0f, 100.0f);
		
		// システム「優曇華院の知力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("優曇華院の知力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		AddBuff(CharType.Udonge, BuffEffect.Type.IntellectBonus, 200.0f, 100.0f);
		
		// システム「因幡てゐの攻撃力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("因幡てゐの攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		AddBuff(CharType.Tewi, BuffEffect.Type.AttackBonus, 200.0f, 100.0f);
		
		// システム「因幡てゐの防御力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("因幡てゐの防御力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		AddBuff(CharType.Tewi, BuffEffect.Type.DefenseBonus, 200.0f, 100.0f);
		
		// システム「因幡てゐの知力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("因幡てゐの知力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		AddBuff(CharType.Tewi, BuffEffect.Type.IntellectBonus, 200.0f, 100.0f);
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0306_00");
		Clean();
	}
}
