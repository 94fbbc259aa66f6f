/*
 * Plays Hatate's interview request to Kaguya with the same structure as the matching scene with
 * Aya: the same entry slides, nearly the same later Kaguya replies with the same waits (0.67f,
 * 1.23f, 0.57f), and the same defense buff values, applied to Hatate instead. The buff is applied
 * after its system message's wait returns. The scene then pauses, fades out and calls Clean.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0306_03 : EventPlot
{
	public EventPlot_0306_03()
	{
	}
	
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0306_03");
		yield return StartCoroutine(FadeIn());
		EventCast hatate = CreateCast(CharType.Hatate);
		EventCast kaguya = CreateCast(CharType.Kaguya);
		hatate.SetPosition(EventCast.Alignment.Outside_Left);
		kaguya.SetPosition(EventCast.Alignment.Outside_Right);
		hatate.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		kaguya.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		// はたて「蓬莱山さん！」
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("蓬莱山さん！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.2f));
		
		// 輝夜「どちら様？」
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("どちら様？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.17f));
		
		// はたて「はじめまして！花果子念報の姫海棠はたてです！\n実は、ウチの新聞で月の文明についての記事を書こうと思いまして、取材をお願いしたいんですよ。」
		MoveToTop(hatate);
		// This line holds for 2.3f, the largest wait in the scene. The \n splits the
		// self-introduction from the request onto two rows.
		PrintSubtitleWithSpeed("はじめまして！花果子念報の姫海棠はたてです！\n実は、ウチの新聞で月の文明についての記事を書こうと思いまして、取材をお願いしたいんですよ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(2.3f));
		
		// 輝夜「月の？\n…そうねえ…。\n考えとくわ♪」
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("月の？\n…そうねえ…。\n考えとくわ♪", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.67f));
		
		// はたて「そこをなんとか！\n文の新聞には負けられないんです！」
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("そこをなんとか！\n文の新聞には負けられないんです！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.87f));
		
		// 輝夜「う～ん…じゃあ、わたしの出す条件を飲んだほうの取材に協力することにするわ！」
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("う～ん…じゃあ、わたしの出す条件を飲んだほうの取材に協力することにするわ！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.23f));
		
		// はたて「じょ、条件…？\n一体どうすればいいんですか…？」
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("じょ、条件…？\n一体どうすればいいんですか…？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.8f));
		
		// 輝夜「ふふ、それは後で教えてア・ゲ・ル♪」
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("ふふ、それは後で教えてア・ゲ・ル♪", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.57f));
		
		// システム「姫海棠はたての防御力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("姫海棠はたての防御力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		// Uses the same 50.0f and 200.0f as Aya's buff in the matching scene. Changing the values
		// here but not there gives the two rivals different rewards.
		AddBuff(CharType.Hatate, BuffEffect.Type.DefenseBonus, 50.0f, 200.0f);
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0306_03");
		Clean();
	}
}
