/*
 * Plays a pre-battle scene in which two characters speak, and then the event applies gameplay
 * boosts: a power-gauge increase and three stat buffs for each speaker. Each boost is first
 * announced with a sound and a system message. The script yields until that message is done and
 * only then applies the effect, so every change is shown before it takes hold. The flow runs
 * strictly in sequence through yielded base-class coroutines, from FadeIn to FadeOut and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0105_00 : EventPlot {
	public EventPlot_0105_00 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0105_00");
		yield return StartCoroutine (FadeIn ());

		EventCast yuyuko = CreateCast (CharType.Yuyuko);
		EventCast youmu = CreateCast (CharType.Youmu);
		
		yuyuko.SetPosition (EventCast.Alignment.Outside_Left);
		youmu.SetPosition (EventCast.Alignment.Outside_Right);

		yuyuko.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		youmu.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));

		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("それじゃ、妖夢。\n" +
								"しっかり頼むわね～。");
		yield return StartCoroutine (WaitSubtitle (1.27f));
		
		MoveToTop (youmu);
		PrintSubtitleWithSpeed ("はい、幽々子様。\n" +
								"…西行寺家専属庭師兼警護役、魂魄妖夢、いざ参る！");
		yield return StartCoroutine (WaitSubtitle (2.2f));

		PlaySE (EventSE.Good);
		// The message states a rise of 12, matching the 12.0f passed to AddSpecaPower below, so
		// the two must be changed together.
		SystemMessage ("相手のパワーゲージが12上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));

		AddSpecaPower (1, 12.0f);

		PlaySE (EventSE.Good);
		SystemMessage ("西行寺幽々子の攻撃力が大幅に上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));

		// All six buffs below use the same pair of values, 200f and 250.0f, against 50.0f and
		// 50.0f for the smaller attack and intellect buffs in the neighbouring scenes. Each buff
		// follows its own announcement.
		AddBuff (CharType.Yuyuko, BuffEffect.Type.AttackBonus, 200f, 250.0f);

		PlaySE (EventSE.Good);
		SystemMessage ("西行寺幽々子の防御力が大幅に上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));

		AddBuff (CharType.Yuyuko, BuffEffect.Type.DefenseBonus, 200f, 250.0f);

		PlaySE (EventSE.Good);
		SystemMessage ("西行寺幽々子の知力が大幅に上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));

		AddBuff (CharType.Yuyuko, BuffEffect.Type.IntellectBonus, 200f, 250.0f);

		PlaySE (EventSE.Good);
		SystemMessage ("魂魄妖夢の攻撃力が大幅に上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));

		AddBuff (CharType.Youmu, BuffEffect.Type.AttackBonus, 200f, 250.0f);

		PlaySE (EventSE.Good);
		SystemMessage ("魂魄妖夢の防御力が大幅に上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));

		AddBuff (CharType.Youmu, BuffEffect.Type.DefenseBonus, 200f, 250.0f);

		PlaySE (EventSE.Good);
		SystemMessage ("魂魄妖夢の知力が大幅に上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));

		// The final buff is applied before the closing wait, so all six are in place before the
		// fade begins.
		AddBuff (CharType.Youmu, BuffEffect.Type.IntellectBonus, 200f, 250.0f);	
		
		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0105_00");
		Clean ();
	}
}
