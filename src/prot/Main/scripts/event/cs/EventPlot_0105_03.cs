/*
 * Plays a four-line confrontation between two casts, then gives the left-hand speaker two buffs,
 * attack and speed. Each buff is announced and waited on before it is applied. Setup, dialogue and
 * teardown follow the same yielded-coroutine order as the other event plots: fade in, enter, open
 * the window, talk, reward, wait, fade out, Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0105_03 : EventPlot {
	public EventPlot_0105_03 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0105_03");
		yield return StartCoroutine (FadeIn ());
		
		EventCast frandre = CreateCast (CharType.Frandre);
		EventCast youmu = CreateCast (CharType.Youmu);
		
		frandre.SetPosition (EventCast.Alignment.Outside_Left);
		youmu.SetPosition (EventCast.Alignment.Outside_Right);
		
		frandre.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		youmu.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));
				
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		// The right-hand cast speaks first here, so MoveToTop is called on youmu before frandre.
		MoveToTop (youmu);
		PrintSubtitleWithSpeed ("くっ…！？\nこの凄まじい殺気は…！？");
		yield return StartCoroutine (WaitSubtitle (1.2f));
		
		MoveToTop (frandre);
		PrintSubtitleWithSpeed ("あははは。こんにちは！\n" +
								"あなたが新しいオモチャ？");
		yield return StartCoroutine (WaitSubtitle (1.6f));
		
		MoveToTop (youmu);
		PrintSubtitleWithSpeed ("な、何を…！\nこの魂魄妖夢、こう見えてもそんじょそこらの妖怪には遅れはとらないわ！");
		yield return StartCoroutine (WaitSubtitle (2.73f));
		
		MoveToTop (frandre);
		PrintSubtitleWithSpeed ("あはははは！\n" +
								"そんじょそこらとは舐められたものね。\n" +
								"その代償、高くつくわよ！");
		yield return StartCoroutine (WaitSubtitle (2.53f));
		
		PlaySE (EventSE.Good);
		SystemMessage ("フランドールの攻撃力が上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));
		
		AddBuff (CharType.Frandre, BuffEffect.Type.AttackBonus, 50.0f, 50.0f);

		PlaySE (EventSE.Good);
		SystemMessage ("フランドールの移動速度が上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));

		// The speed buff takes 3.0f as its first value rather than the 50.0f of the attack buff
		// above. The second value, 50.0f, is the same.
		AddBuff (CharType.Frandre, BuffEffect.Type.SpeedBonus, 3.0f, 50.0f);

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0105_03");
		Clean ();
	}
}
