/*
 * Runs a two-character scene as one coroutine. It fades in, creates Patchouli and Wriggle casts
 * and slides them onto the stage, then alternates subtitle lines, bringing each speaker to the
 * front first. It then announces and applies an intellect buff for Patchouli and fades out. Every
 * step after FadeIn is yielded through StartCoroutine, so each finishes before the next begins.
 * Clean() runs only after FadeOut has completed.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0302_00 : EventPlot {
	
	// 博麗霊夢ルートのシナリオ
	protected override IEnumerator PlaySub(){
		print("begin EventPlot_0302_00");
		yield return StartCoroutine(FadeIn());
		EventCast patchouli = CreateCast(CharType.Patchouli);
		EventCast wriggle = CreateCast(CharType.Wriggle);
		
		// 中央左右から登場
		patchouli.SetPosition(EventCast.Alignment.Outside_Left);
		wriggle.SetPosition(EventCast.Alignment.Outside_Left);
		
		// Both MoveTo calls are issued back to back without yielding, so the two moves start
		// together; the script pauses only at the Wait(1) below.
		patchouli.MoveTo(EventCast.Alignment.Mid_Left,1);
		wriggle.MoveTo(EventCast.Alignment.Mid_Right,1);
		yield return StartCoroutine(Wait(1));
		
		// SubtitleWindowを開く
		yield return StartCoroutine(AutoOpenWindow());
		
		// パチュリーが手前に
		MoveToTop(patchouli);
		PrintSubtitleWithSpeed("あなたも災難ねえ。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.3f));
		
		// リグルが手前に
		MoveToTop(wriggle);
		PrintSubtitleWithSpeed("一体何が何やら…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.3f));
		
		
		
		// パチュリーが手前に
		MoveToTop(patchouli);
		PrintSubtitleWithSpeed("ま、ツイてなかったと思ってあきらめなさいな。\n私の炎でこんがり焼いてあげるから。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.37f));
		
		// リグルが手前に
		MoveToTop(wriggle);
		PrintSubtitleWithSpeed("い、いやですよ、そんなの！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.43f));
		
		
		
		// パチュリーが手前に
		MoveToTop(patchouli);
		PrintSubtitleWithSpeed("あら、光るものはキライ？\nホタルって自分が光るくせに、負の走光性があるんだったかしら…？", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.5f));
		
		// リグルが手前に
		MoveToTop(wriggle);
		PrintSubtitleWithSpeed("それはウミホタルです！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.37f));
		PlaySE(EventSE.Good);
		SystemMessage("パチュリーの知力が上昇した！");
		yield return StartCoroutine(WaitSubtitle());
		// The buff is added only after the system message's WaitSubtitle() returns, so it takes
		// effect once the announcement has been shown.
		AddBuff(CharType.Patchouli, BuffEffect.Type.IntellectBonus, 50, 100);
		
		
		
		
		
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0302_00");
		
		Clean();
	}
	
}
