/*
 * Plays a seven-line exchange between two casts that ends with an intellect buff for the left-hand
 * speaker and makes no save-data changes. The flow matches the other event plots. The casts are
 * parked offstage and tweened in together, then the window opens. Each line is brought to the
 * front, printed and waited on. Finally the buff is announced and applied before the closing wait,
 * the fade and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0105_06 : EventPlot {
	public EventPlot_0105_06 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0105_06");
		yield return StartCoroutine (FadeIn ());

		EventCast remilia = CreateCast (CharType.Remilia);
		EventCast yuyuko = CreateCast (CharType.Yuyuko);
		
		remilia.SetPosition (EventCast.Alignment.Outside_Left);
		yuyuko.SetPosition (EventCast.Alignment.Outside_Right);

		remilia.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		yuyuko.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));
		
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		// The right-hand cast opens the dialogue in this scene.
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("やられた～。\n" +
								"強いわね～♪");
		yield return StartCoroutine (WaitSubtitle (0.87f));
		
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("よく言うわ。\n" +
								"全然本気じゃないじゃない。");
		yield return StartCoroutine (WaitSubtitle (1.33f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("まあね～。\n" +
								"共犯者に全力出すわけにもいかないしね～。");
		yield return StartCoroutine (WaitSubtitle (1.73f));
		
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("あらあら、何のことかしら？");
		yield return StartCoroutine (WaitSubtitle (0.87f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("うふふ…\n" +
								"これでも紫とは長い付き合いなのよ。考えてることなんてだいたいお見通しよ～。");
		yield return StartCoroutine (WaitSubtitle (2.8f));
		
		// The same speaker talks twice running, and each line still gets its own MoveToTop, print
		// and wait.
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("きっと紫も先刻承知よ～、きっと。");
		yield return StartCoroutine (WaitSubtitle (1.07f));
		
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("フフフ…\n" +
								"霊夢がどういう反応するか、楽しみね。");
		yield return StartCoroutine (WaitSubtitle (1.53f));
		
		PlaySE (EventSE.Good);
		SystemMessage ("レミリアの知力が上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));
		
		// Applied only after the announcement's WaitSubtitle returns, as in the other scenes.
		AddBuff (CharType.Remilia, BuffEffect.Type.IntellectBonus, 50.0f, 50.0f);
		
		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0105_06");
		Clean ();
	}
}
