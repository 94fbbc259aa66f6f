/*
 * Plays a three-line exchange between Reimu and Yuuka, who enter from opposite sides to the middle
 * slots. It then announces and applies a power-gauge increase before fading out and calling Clean.
 */
using UnityEngine;
using System.Collections;

// 0305_01
public class EventPlot_0305_01 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0305_01");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast yuuka = CreateCast(CharType.Yuuka);
		
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		yuuka.SetPosition(EventCast.Alignment.Outside_Right);
	
		reimu.MoveTo(EventCast.Alignment.Mid_Left);
		yuuka.MoveTo(EventCast.Alignment.Mid_Right);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow());
		MoveToTop(reimu);	PrintSubtitleWithSpeed("ちょ、ちょっと、幽香落ち着きなさいって！");
		yield return StartCoroutine(WaitSubtitle(0.67f));
		MoveToTop(yuuka);	PrintSubtitleWithSpeed("聞コエル…聞コエルゾ…！\n花ノ痛ミノ声ガ…！");
		yield return StartCoroutine(WaitSubtitle(0.77f));
		MoveToTop(reimu);	PrintSubtitleWithSpeed("だ、だめだ、力づくで止めるしかないわ…。");
		yield return StartCoroutine(WaitSubtitle(0.67f));

		// AddSpecaPower runs only after the message's WaitSubtitle finishes. Its 6 matches the
		// figure in the message text and must be kept in step with it.
		PlaySE(EventSE.Good);	SystemMessage("敵のパワーゲージが6増加した！");
		yield return StartCoroutine(WaitSubtitle());		AddSpecaPower(1, 6);
		
		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0305_01");
		
		Clean();
	}
}
