/*
 * Plays a keine and tewi dialogue and, the first time only, unlocks a playable character variant
 * in SaveData. The flow matches the sibling scenes: fade in, both casts slide in together, then
 * alternating subtitle lines, each followed by a WaitSubtitle pause. After that come the guarded
 * unlock, a half-second wait, the fade-out and Clean.
 */
using System.Collections;
using UnityEngine;
public class EventPlot_0304_03 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0304_03");
		yield return StartCoroutine(FadeIn());
		EventCast keine = CreateCast(CharType.Keine);
		EventCast tewi = CreateCast(CharType.Tewi);
		keine.SetPosition(EventCast.Alignment.Outside_Left);
		tewi.SetPosition(EventCast.Alignment.Outside_Right);
		keine.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		tewi.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("や、やられたウサー。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.330000013f));
		MoveToTop(keine);
		PrintSubtitleWithSpeed("まったく。\n普段の行いが悪いからこうなるんだぞ。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.830000043f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("う、うるさいウサ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.3f));
		MoveToTop(keine);
		PrintSubtitleWithSpeed("そんなお前でも、学校に通えば社会性や協調性も身につくかもしれんな。\nよし、さっそく明日から私のクラスに来い！", 0.0666666701f);
		// The pause values grow with line length in this scene, from 0.3f for the shortest line to
		// about 1.83f for the longest.
		yield return StartCoroutine(WaitSubtitle(1.82999992f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("こ、こう見えてもわたしは相当長生きしてるウサ！\nいまさら学校なんて、冗談じゃないウサ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.46999991f));
		// Index 1 here, versus 0 in the reimu scene; the Unlock sound is used rather than Good.
		if (!SaveData.IsCharUnlocked(CharType.Keine, 1))
		{
			PlaySE(EventPlot.EventSE.Unlock);
			SystemMessage("上白沢慧音★が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0f));
			SaveData.UnlockChar(CharType.Keine, 1);
		}
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0304_03");
		Clean();
	}
}
