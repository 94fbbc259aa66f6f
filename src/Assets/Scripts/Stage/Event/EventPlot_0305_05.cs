/*
 * Plays a four-line Suika and Yuuka exchange. On a save where SaveData reports Suika with argument
 * 1 as not yet unlocked, it then unlocks it with a sound and system message.
 */
using UnityEngine;
using System.Collections;

// 0305_05
public class EventPlot_0305_05 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0305_05");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast suika = CreateCast(CharType.Suika);
		EventCast yuuka = CreateCast(CharType.Yuuka);
		
		suika.SetPosition(EventCast.Alignment.Outside_Left);
		yuuka.SetPosition(EventCast.Alignment.Outside_Right);
	
		suika.MoveTo(EventCast.Alignment.Mid_Left);
		yuuka.MoveTo(EventCast.Alignment.Mid_Right);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow());
		MoveToTop(suika);	PrintSubtitleWithSpeed("そりゃ！");
		yield return StartCoroutine(WaitSubtitle(0.13f));
		MoveToTop(yuuka);	PrintSubtitleWithSpeed("！\n…マダダ…花ヲイジメルヤツラハ許サナイ…！");
		yield return StartCoroutine(WaitSubtitle(0.8f));
		MoveToTop(suika);	PrintSubtitleWithSpeed("へえ、なかなかやるねえ。\nこの私の豪腕をうけても立ち上がる余力があるとは。");
		yield return StartCoroutine(WaitSubtitle(1.27f));
		MoveToTop(suika);	PrintSubtitleWithSpeed("いいよ、いくらでも相手してやるさ。\nこの小さな百鬼夜行、伊吹萃香様がね！");
		yield return StartCoroutine(WaitSubtitle(1.23f));

		// The check and UnlockChar use the same CharType.Suika, 1 pair. On later plays with that
		// unlock saved, the sound, message and wait are skipped entirely. The unlock itself is
		// written only after the message wait ends.
		if (!SaveData.IsCharUnlocked(CharType.Suika, 1))
		{
			PlaySE(EventSE.Unlock);	SystemMessage("伊吹萃香★が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle());		SaveData.UnlockChar(CharType.Suika, 1);
		}
		
		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0305_05");
		
		Clean();
	}
}
