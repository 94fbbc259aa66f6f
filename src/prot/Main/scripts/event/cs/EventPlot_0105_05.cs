/*
 * Plays an eight-line conversation between two casts. It then grants an intellect buff to the
 * left-hand speaker and, when not yet saved, unlocks index 1 of that character. Entrances,
 * dialogue and rewards run one after another by yielding on base-class coroutines, so no step
 * overlaps the one before. Each reward is announced with a sound and a system message, and that
 * message is waited on before the effect or the save write happens.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0105_05 : EventPlot {
	public EventPlot_0105_05 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0105_05");
		yield return StartCoroutine (FadeIn ());

		EventCast tyen = CreateCast (CharType.Tyen);
		EventCast yuyuko = CreateCast (CharType.Yuyuko);
		
		tyen.SetPosition (EventCast.Alignment.Outside_Left);
		yuyuko.SetPosition (EventCast.Alignment.Outside_Right);

		tyen.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		yuyuko.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));
		
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (tyen);
		PrintSubtitleWithSpeed ("あ、幽々子様、こんにちは！");
		yield return StartCoroutine (WaitSubtitle (0.87f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("あら、橙ちゃん。こんにちは。\n" +
								"おつとめご苦労様～。");
		yield return StartCoroutine (WaitSubtitle (1.67f));
		
		MoveToTop (tyen);
		PrintSubtitleWithSpeed ("はい！\n" +
								"立派な式になるため、紫様と藍様のもとで日々精進中です！");
		yield return StartCoroutine (WaitSubtitle (2.07f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("偉いわね～。\n" +
								"ああ、そうそう、橙ちゃんにこれあげるわ～。");
		yield return StartCoroutine (WaitSubtitle (1.87f));
		
		MoveToTop (tyen);
		PrintSubtitleWithSpeed ("これは…絵本？");
		yield return StartCoroutine (WaitSubtitle (0.47f));
		
		MoveToTop (yuyuko);
		// The longest line in the scene is paired with its largest WaitSubtitle argument, 3.93.
		PrintSubtitleWithSpeed ("ええ、さっき下界で霊夢に追っかけられた時の騒動で絵本あげちゃったんでしょ？\n" +
								"昔妖夢が読んでたやつだけど、持ってって～。");
		yield return StartCoroutine (WaitSubtitle (3.93f));
		
		MoveToTop (tyen);
		PrintSubtitleWithSpeed ("ありがとうございます！\n" +
								"大切にします！");
		yield return StartCoroutine (WaitSubtitle (1.27f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("うふふ。\n" +
								"初々しくていいわね～♪");
		yield return StartCoroutine (WaitSubtitle (1.07f));
		
		PlaySE (EventSE.Good);
		SystemMessage ("橙の知力が上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));
		
		// The buff applies on every play. Only the unlock below is guarded.
		AddBuff (CharType.Tyen, BuffEffect.Type.IntellectBonus, 50.0f, 50.0f);

		// The check and the write share the character and index 1. When the check reports the
		// unlock as already present, the sound, the message and the write are all skipped.
		if (!SaveData.IsCharUnlocked (CharType.Tyen, 1)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("橙★が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockChar (CharType.Tyen, 1);
		}

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0105_05");
		Clean ();
	}

}
