/*
 * Plays an interview request from Aya to Kaguya and ends by raising Aya's defense. Both characters
 * slide in together from opposite edges, and the window opens after their shared 1.0f wait. Seven
 * dialogue lines alternate between the two, followed by one system message and its buff. The buff
 * call runs only after the message's WaitSubtitle returns, so the effect comes after the text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0306_02 : EventPlot
{
	public EventPlot_0306_02()
	{
	}
	
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0306_02");
		yield return StartCoroutine(FadeIn());
		EventCast ayaya = CreateCast(CharType.Ayaya);
		EventCast kaguya = CreateCast(CharType.Kaguya);
		ayaya.SetPosition(EventCast.Alignment.Outside_Left);
		kaguya.SetPosition(EventCast.Alignment.Outside_Right);
		ayaya.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		kaguya.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		// 文「輝夜さん！」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("輝夜さん！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.17f));
		
		// 輝夜「あら、新聞屋さんじゃない。\n何か御用？」
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("あら、新聞屋さんじゃない。\n何か御用？", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.67f));
		
		// 文「実はですね、今度ウチの新聞で月の特集を組もうと思いまして、つきましては、輝夜さんに取材をさせていただきたいんですよ。」
		MoveToTop(ayaya);
		// This long line has no \n row break and gets the longest hold in the scene, 1.93f,
		// against 0.17f for the short greeting.
		PrintSubtitleWithSpeed("実はですね、今度ウチの新聞で月の特集を組もうと思いまして、つきましては、輝夜さんに取材をさせていただきたいんですよ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.93f));
		
		// 輝夜「月の？\n…そうねえ…。\n考えとくわ♪」
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("月の？\n…そうねえ…。\n考えとくわ♪", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.67f));
		
		// 文「そんなこと言わずにお願いします！\nライバル新聞に遅れをとるわけにはいかないのです！」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("そんなこと言わずにお願いします！\nライバル新聞に遅れをとるわけにはいかないのです！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.4f));
		
		// 輝夜「う～ん…じゃあ、わたしの出す条件を飲んだほうの取材に協力することにするわ。」
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("う～ん…じゃあ、わたしの出す条件を飲んだほうの取材に協力することにするわ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.23f));
		
		// 文「じょ、条件、ですか？\nそれは具体的にはどういう…。」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("じょ、条件、ですか？\nそれは具体的にはどういう…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.87f));
		
		// 輝夜「ふふ、それは後で教えてア・ゲ・ル♪」
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("ふふ、それは後で教えてア・ゲ・ル♪", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.57f));
		
		// システム「射命丸文の防御力が上昇した！」
		PlaySE(EventSE.Good);
		SystemMessage("射命丸文の防御力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0.0f));
		
		// The defense buff passes 50.0f and 200.0f, different from the 200.0f and 100.0f used by
		// the nine buffs in the battle-start event. The message above names only defense, matching
		// the single DefenseBonus call.
		AddBuff(CharType.Ayaya, BuffEffect.Type.DefenseBonus, 50.0f, 200.0f);
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0306_02");
		Clean();
	}
}
