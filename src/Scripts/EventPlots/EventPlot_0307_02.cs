/*
 * Plays a scene between eiki and eirin that ends by lowering eiki's defense. After the casts slide
 * in from opposite sides, seven lines alternate between the two speakers, each followed by a
 * WaitSubtitle with its own value. The closing message is shown and waited on before AddBuff
 * applies the change; then the scene fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0307_02 : EventPlot
{
	override protected IEnumerator PlaySub()
	{
		print ("begin EventPlot_0307_02");

		yield return StartCoroutine (FadeIn ());

		EventCast eiki = CreateCast (CharType.Eiki);
		EventCast eirin = CreateCast (CharType.Eirin);

		eiki.SetPosition (EventCast.Alignment.Outside_Left);
		eirin.SetPosition (EventCast.Alignment.Outside_Right);

		// Both moves run together without yielding; Wait(1) below matches their value of 1.
		eiki.MoveTo (EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
		eirin.MoveTo (EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1));

		yield return StartCoroutine (AutoOpenWindow ());

		MoveToTop (eirin);
		PrintSubtitleWithSpeed ("くっ…。");

		yield return StartCoroutine (WaitSubtitle (0.13f));

		MoveToTop (eiki);
		PrintSubtitleWithSpeed ("不死は地獄の存在そのものを否定する…。\nそれを生み出す蓬莱の薬が作られるのを、責任者として見逃すわけにはいきません。");

		yield return StartCoroutine (WaitSubtitle (1.97f));

		MoveToTop (eirin);
		PrintSubtitleWithSpeed ("ですからそうじゃないんです、閻魔様！");

		yield return StartCoroutine (WaitSubtitle (0.6f));

		MoveToTop (eiki);
		PrintSubtitleWithSpeed ("大丈夫。\n貴方は紫の依頼を受けて作ったにすぎない、いわば従犯です。情状酌量の余地はあります。");

		yield return StartCoroutine (WaitSubtitle (1.57f));

		MoveToTop (eirin);
		PrintSubtitleWithSpeed ("違うんです。私が作っていたのは…「蓬莱の薬」ではなくてこれなんです…。確かに似てはいるんですが…。");

		yield return StartCoroutine (WaitSubtitle (1.63f));

		MoveToTop (eiki);
		PrintSubtitleWithSpeed ("ん…？\nなんですかこの薬は…？");

		yield return StartCoroutine (WaitSubtitle (0.53f));

		MoveToTop (eirin);
		PrintSubtitleWithSpeed ("この薬は…。");

		yield return StartCoroutine (WaitSubtitle (0.2f));

		// This scene uses EventSE.Bad, paired with a drop, where the buff scenes use EventSE.Good.
		PlaySE (EventSE.Bad);
		SystemMessage ("四季映姫の防御力が低下した！");

		yield return StartCoroutine (WaitSubtitle ());

		// The amount is -100 and the message reports a drop in defense. Against the +100
		// DefenseBonus given to mokou in another scene, only the sign differs, while the last
		// argument is 30 here.
		AddBuff (CharType.Eiki, BuffEffect.Type.DefenseBonus, -100, 30);

		yield return StartCoroutine (Wait (0.5f));

		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0307_02");

		Clean ();
	}
}
