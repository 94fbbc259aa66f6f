/*
 * Plays a short exchange between Reimu and Kaguya, who slide in from opposite edges. A system
 * message follows, and after it 3 is added to the power gauge at index 0, the side the message
 * calls allies. Each yielded call finishes before the next step, so the gauge changes only after
 * the message wait returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0306_01 : EventPlot
{
	public EventPlot_0306_01()
	{
	}
	
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0306_01");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast kaguya = CreateCast(CharType.Kaguya);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		kaguya.SetPosition(EventCast.Alignment.Outside_Right);
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		kaguya.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		// 霊夢「あんたも暇人よねえ…。」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("あんたも暇人よねえ…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.37f));
		
		// 輝夜「しょうがないじゃない。\n永遠を生きる罪人の無聊を慰めるくらいしても、バチは当たらないと思うわよ♪」
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("しょうがないじゃない。\n永遠を生きる罪人の無聊を慰めるくらいしても、バチは当たらないと思うわよ♪", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.63f));
		
		// 霊夢「やれやれね…。」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("やれやれね…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.23f));
		
		// システム「味方のパワーゲージが3増加した！」
		PlaySE(EventSE.Good);
		SystemMessage("味方のパワーゲージが3増加した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		// Index 0 pairs with the ally message here, while the enemy gain in the battle-start event
		// uses index 1. The 3.0f matches the amount shown in the text.
		AddSpecaPower(0, 3.0f);
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0306_01");
		Clean();
	}
}
