/*
 * Plays a three-line exchange between Aya and Yuuka, who enter from opposite sides to the middle
 * slots. It then announces and applies a power-gauge increase before fading out and calling Clean.
 */
using UnityEngine;
using System.Collections;

// 0305_02
public class EventPlot_0305_02 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0305_02");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast ayaya = CreateCast(CharType.Ayaya);
		EventCast yuuka = CreateCast(CharType.Yuuka);
		
		ayaya.SetPosition(EventCast.Alignment.Outside_Left);
		yuuka.SetPosition(EventCast.Alignment.Outside_Right);
	
		ayaya.MoveTo(EventCast.Alignment.Mid_Left);
		yuuka.MoveTo(EventCast.Alignment.Mid_Right);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow());
		MoveToTop(ayaya);	PrintSubtitleWithSpeed("すみません！幽香さん！\n許して下さいいいいいい！");
		yield return StartCoroutine(WaitSubtitle(0.83f));
		MoveToTop(yuuka);	PrintSubtitleWithSpeed("万死ヲモッテ償ウベシ…！");
		yield return StartCoroutine(WaitSubtitle(0.4f));
		MoveToTop(ayaya);	PrintSubtitleWithSpeed("ひええええええええ！");
		yield return StartCoroutine(WaitSubtitle(0.33f));

		// AddSpecaPower runs only after the message's WaitSubtitle finishes. Its 6 matches the
		// figure in the message text and must be kept in step with it.
		PlaySE(EventSE.Good);	SystemMessage("敵のパワーゲージが6増加した！");
		yield return StartCoroutine(WaitSubtitle());		AddSpecaPower(1, 6);
		
		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0305_02");
		
		Clean();
	}
}
