/*
 * Plays a post-duel exchange between Mokou and Kaguya, then applies two in-battle rewards instead
 * of a saved unlock. After the usual fade-in, slide-in and window opening, each line raises the
 * speaker, prints the text at the shared speed and waits. The rewards follow in a fixed order.
 * Each one's sound, system message and zero-length WaitSubtitle come before its effect call, so
 * the notice is shown before the change is applied. Last, the scene fades out and Clean is called.
 */
using System;
using System.Collections;
using UnityEngine;

// ★デュエル後1
public class EventPlot_0306_06 : EventPlot {
	protected override IEnumerator PlaySub() {
		const float s = 0.06666667f;
		print("begin EventPlot_0306_06");
		
		yield return StartCoroutine(FadeIn());
		
		// キャストの配置
		
		EventCast mokou = CreateCast(CharType.Mokou);
		EventCast kaguya = CreateCast(CharType.Kaguya);
		mokou.SetPosition(EventCast.Alignment.Outside_Left);
		kaguya.SetPosition(EventCast.Alignment.Outside_Right);
		mokou.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		kaguya.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		
		
		// ウィンドウが開くまで少し待つ
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		
		MoveToTop(mokou);
		PrintSubtitleWithSpeed("おい、輝夜。", s);
		yield return StartCoroutine(WaitSubtitle(0.5f-0.3f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("なによ、妹紅。\nいつもの遊びならいつでもお相手するわよ？", s);
		yield return StartCoroutine(WaitSubtitle(1.8f-0.83f));
		
		MoveToTop(mokou);
		PrintSubtitleWithSpeed(
			"今はそんな場合じゃないだろ…。\n" +
			"そんなことより、閻魔の言ってたことは本当なのか？",
		s);
		yield return StartCoroutine(WaitSubtitle(4.34f-2.97f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("永琳が、蓬莱の薬を作ってるか、ってこと？\nさあね？", s);
		yield return StartCoroutine(WaitSubtitle(4.64f-3.77f));
		
		MoveToTop(mokou);
		PrintSubtitleWithSpeed("おい、真面目に答えろよ。", s);
		yield return StartCoroutine(WaitSubtitle(5.63f-5.23f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed(
			"本当に知らないわよ。そんな話まったく聞いてないし。\n" +
			"それに…。",
		s);
		yield return StartCoroutine(WaitSubtitle(8.74f-7.67f));
		
		MoveToTop(mokou);
		PrintSubtitleWithSpeed("それに？", s);
		yield return StartCoroutine(WaitSubtitle(10.2f-10.07f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed(
			"蓬莱の薬は、いくら永琳と言えども、" +
			"わたしの力無しで作れるとは思えないのよね。",
		s);
		yield return StartCoroutine(WaitSubtitle(11.47f-10.2f));
		
		MoveToTop(mokou);
		PrintSubtitleWithSpeed("そうか…。\nわかった、また後でな。", s);
		yield return StartCoroutine(WaitSubtitle(12.07f-11.47f));
		
		MoveToTop(kaguya);
		PrintSubtitleWithSpeed("？\n何よ、調子狂うわね…。", s);
		yield return StartCoroutine(WaitSubtitle(12.54f-12.07f));
		
		
		// スペカパワーが3増える。
		PlaySE(EventSE.Good);
		SystemMessage("味方のパワーゲージが3増加した！");
		yield return StartCoroutine(WaitSubtitle(0f));  // フリーズ防止
		// The 3 passed here is the same gauge increase of 3 that the message announces.
		AddSpecaPower(0, 3);
		
		
		// 知力が上がる
		PlaySE(EventSE.Good);
		SystemMessage("藤原妹紅の知力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0f));  // フリーズ防止
		// The buff goes to Mokou, the character named in the message just shown.
		AddBuff(CharType.Mokou, BuffEffect.Type.IntellectBonus, 100, 50);
		
		
		// 0.5秒待ってフェードアウトして終了
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print("end EventPlot_0306_06");
		Clean();
	}
}
