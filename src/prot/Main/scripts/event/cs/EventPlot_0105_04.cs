/*
 * Plays a five-line exchange between two casts and then grants one attack buff to the left-hand
 * speaker. Both casts slide in together, the dialogue window opens after the entrance wait, and
 * each line is printed and waited on in turn. The buff follows its announcement, and the scene
 * ends with a short wait, a fade and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0105_04 : EventPlot {
	public EventPlot_0105_04 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0105_04");
		yield return StartCoroutine (FadeIn ());

		EventCast reimu = CreateCast (CharType.Reimu);
		EventCast yuyuko = CreateCast (CharType.Yuyuko);
		
		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		yuyuko.SetPosition (EventCast.Alignment.Outside_Right);

		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		yuyuko.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));
		
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("いい加減あきらめなさい！");
		yield return StartCoroutine (WaitSubtitle (0.8f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("え～、どうしようかな～。");
		yield return StartCoroutine (WaitSubtitle (0.8f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("だいたい、あんた全然やる気ないじゃないの。\n" +
								"あの庭師は真面目に戦ってるけど。");
		yield return StartCoroutine (WaitSubtitle (2.53f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("あらそう？\n" +
								"じゃあもう少しがんばろうかしら～♪\n" +
								"満開の西行妖、あなたも見てみたくない？");
		yield return StartCoroutine (WaitSubtitle (2.87f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("そんなわけあるかー！");
		yield return StartCoroutine (WaitSubtitle (0.67f));

		PlaySE (EventSE.Good);
		SystemMessage ("博麗霊夢の攻撃力が上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));
		
		// Announcement first, effect second: the message is waited on through WaitSubtitle before
		// AddBuff runs.
		AddBuff (CharType.Reimu, BuffEffect.Type.AttackBonus, 50.0f, 50.0f);

		// This short pause after the reward lets the scene settle before FadeOut starts.
		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0105_04");
		Clean ();
	}
}
