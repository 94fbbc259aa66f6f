/*
 * Plays a dialogue between keine and eirin and ends by raising keine's intellect. The casts enter
 * from opposite sides, and eight lines alternate strictly between them with a WaitSubtitle after
 * each. The message, its wait and the AddBuff then run in that order before the fade and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0307_06 : EventPlot
{
	override protected IEnumerator PlaySub()
	{
		print ("begin EventPlot_0307_06");

		yield return StartCoroutine (FadeIn ());

		EventCast keine = CreateCast (CharType.Keine);
		EventCast eirin = CreateCast (CharType.Eirin);

		keine.SetPosition (EventCast.Alignment.Outside_Left);
		eirin.SetPosition (EventCast.Alignment.Outside_Right);

		// Same no-yield pattern: both moves start together, and Wait(1) below matches their value
		// of 1.
		keine.MoveTo (EventCast.Alignment.Mid_Left, 1, iTween.EaseType.easeOutBack);
		eirin.MoveTo (EventCast.Alignment.Mid_Right, 1, iTween.EaseType.easeOutBack);

		yield return StartCoroutine (Wait (1));

		yield return StartCoroutine (AutoOpenWindow ());

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("とんだ災難だったなあ、永琳。");

		yield return StartCoroutine (WaitSubtitle (0.47f));

		MoveToTop (eirin);
		PrintSubtitleWithSpeed ("まったくよ…。\n冤罪もいいところだわ。");

		yield return StartCoroutine (WaitSubtitle (0.67f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("うむ。\nしかし、閻魔様がまったくの間違いを犯してるとも思えないんだ。私には。");

		yield return StartCoroutine (WaitSubtitle (1.3f));

		MoveToTop (eirin);
		PrintSubtitleWithSpeed ("え？\nそれはどういう…？");

		yield return StartCoroutine (WaitSubtitle (0.43f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("もし閻魔様が正しいと仮定するなら、残る可能性はひとつしかない。\n真犯人がどこかにいるということになる。");

		yield return StartCoroutine (WaitSubtitle (1.73f));

		MoveToTop (eirin);
		PrintSubtitleWithSpeed ("そんなバカな。\n蓬莱の薬は、私が姫の能力を使ってやっと作れるほどの代物よ。そうカンタンには…。");

		yield return StartCoroutine (WaitSubtitle (1.6f));

		MoveToTop (keine);
		PrintSubtitleWithSpeed ("確かにな。\nまあ私とて心当たりがあるわけではないが…。");

		yield return StartCoroutine (WaitSubtitle (0.93f));

		MoveToTop (eirin);
		// eirin's last line is the shortest in the scene, so its wait of 0.3 is among the smallest
		// used here.
		PrintSubtitleWithSpeed ("…（まさかね…）。");

		yield return StartCoroutine (WaitSubtitle (0.3f));

		PlaySE (EventSE.Good);
		SystemMessage ("上白沢慧音の知力が上昇した！");

		yield return StartCoroutine (WaitSubtitle ());

		// IntellectBonus gets 50 with a last argument of 50. It is applied only after the message
		// wait returns.
		AddBuff (CharType.Keine , BuffEffect.Type.IntellectBonus , 50, 50);

		yield return StartCoroutine (Wait (0.5f));

		yield return StartCoroutine (FadeOut ());

		print ("end EventPlot_0307_06");

		// Clean is the final call, after FadeOut and the end log.
		Clean ();
	}
}
