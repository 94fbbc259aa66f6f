/*
 * Plays a three-cast scene in two beats and ends with a timed buff for hatate. In the first beat
 * hatate and udonge talk while ayaya waits offscreen at Outside_Left. In the second beat all three
 * tweens start together: the first two leave for Outside_Right while ayaya slides to Center, and
 * one Wait(1f) covers them all. The closing AddBuff is not guarded by SaveData, so it is applied
 * on every play.
 */
using System;
using System.Collections;
using UnityEngine;
public class EventPlot_0304_05 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0304_05");
		yield return StartCoroutine(FadeIn());
		EventCast hatate = CreateCast(CharType.Hatate);
		EventCast ayaya = CreateCast(CharType.Ayaya);
		EventCast udonge = CreateCast(CharType.Udonge);
		hatate.SetPosition(EventCast.Alignment.Outside_Left);
		// Placed offscreen now so it can enter later without appearing in the first beat.
		ayaya.SetPosition(EventCast.Alignment.Outside_Left);
		udonge.SetPosition(EventCast.Alignment.Outside_Right);
		hatate.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		udonge.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("ねえ、ちょっとちょっと。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.400000006f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("はい？\nなんでしょうか？", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.430000007f));
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("あなたって、元々は月にいたんでしょう？\n記事のネタにしたいから、月にいたころのお話きかせてもらえないかしら？", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.82999992f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("…実は、あのころのことは思い出したくないことが多くて…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.930000007f));
		MoveToTop(hatate);
		PrintSubtitleWithSpeed("そこを何とか！\nお願い！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.430000007f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("わたしなんかに聞くより姫様やお師匠様に聞いたほうがいいと思いますよ。\n下っ端のわたしと違って、月の重鎮でしたし。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.89999998f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("なるほどー！\nわかったわ。突撃取材、敢行よ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.770000041f));
		// These three MoveTo calls return at once, so the exits and the entrance overlap on
		// screen.
		hatate.MoveTo(EventCast.Alignment.Outside_Right, 1f, iTween.EaseType.easeOutBack);
		udonge.MoveTo(EventCast.Alignment.Outside_Right, 1f, iTween.EaseType.easeOutBack);
		ayaya.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("むむむ…これは聞き捨てなりませんね…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.629999936f));
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("異世界の情報はいいコンテンツになります。\nここは、なんとしてもはたての先を越さなくては…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.53000009f));
		PlaySE(EventPlot.EventSE.Good);
		SystemMessage("姫海棠はたての射程が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		// Runs after the player has passed the message. The 3f and 30f arguments are passed
		// straight to AddBuff, and the message names range as the boosted stat, matching
		// BuffEffect.Type.RangeBonus.
		AddBuff(CharType.Hatate, BuffEffect.Type.RangeBonus, 3f, 30f);
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0304_05");
		Clean();
	}
}
