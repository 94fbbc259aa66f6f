/*
 * Plays a seven-line conversation between two casts. It then grants an intellect buff to one of
 * them and, when not yet recorded, unlocks index 1 of that character in save data. Entrances,
 * window opening, subtitles and the closing fade all run in sequence by yielding on base-class
 * coroutines. Each reward is announced with a sound effect and a system message, waited on, and
 * only then applied.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0105_02 : EventPlot {
	public EventPlot_0105_02 () : base () {
	}

	protected override IEnumerator PlaySub () {
		print ("begin EventPlot_0105_02");
		yield return StartCoroutine (FadeIn ());

		EventCast ran = CreateCast (CharType.Ran);
		EventCast yuyuko = CreateCast (CharType.Yuyuko);
		
		ran.SetPosition (EventCast.Alignment.Outside_Left);
		yuyuko.SetPosition (EventCast.Alignment.Outside_Right);

		ran.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		yuyuko.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine (Wait (1.0f));

		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (ran);
		PrintSubtitleWithSpeed ("あの…幽々子様。");
		yield return StartCoroutine (WaitSubtitle (0.53f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("あら、藍ちゃんじゃない。\n" +
								"紫からの命令とはいえ、ご苦労様ね～。");
		yield return StartCoroutine (WaitSubtitle (2.07f));
		
		MoveToTop (ran);
		PrintSubtitleWithSpeed ("あ、その紫様からなのですが、ご伝言が…。");
		yield return StartCoroutine (WaitSubtitle (1.33f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("ああ、あの「春告精を酔わせれば西行妖が咲く」ってのがウソ、ってやつ？\n" +
								"それなら最初から知ってたわよ～♪");
		yield return StartCoroutine (WaitSubtitle (3.4f));
		
		MoveToTop (ran);
		PrintSubtitleWithSpeed ("！\n" +
								"…ご存知でしたか…。\n" +
								"私は今しがた伝えられました…。");
		yield return StartCoroutine (WaitSubtitle (1.87f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("うふふ。\n" +
								"たまには、友人の思惑通り踊ってあげるのも、友達甲斐ってものなのよ～。");
		yield return StartCoroutine (WaitSubtitle (2.6f));
		
		MoveToTop (ran);
		PrintSubtitleWithSpeed ("ご慧眼、恐れいりました。");
		yield return StartCoroutine (WaitSubtitle (0.8f));
		
		PlaySE (EventSE.Good);
		SystemMessage ("八雲藍の知力が上昇した！");
		yield return StartCoroutine (WaitSubtitle (0.0f));
		
		// The buff is applied on every play, unlike the unlock below, which sits behind a
		// save-data check.
		AddBuff (CharType.Ran, BuffEffect.Type.IntellectBonus, 50.0f, 50.0f);

		// The check and the write use the same character and index 1, which keeps the guard
		// aligned with what is saved. Index 0 of this character is unlocked elsewhere, in the
		// chapter scene with four casts.
		if (!SaveData.IsCharUnlocked (CharType.Ran, 1)) {
			PlaySE (EventSE.Unlock);
			SystemMessage ("八雲藍★が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0.0f));
			SaveData.UnlockChar (CharType.Ran, 1);
		}

		yield return StartCoroutine (Wait (0.5f));
		yield return StartCoroutine (FadeOut ());
		print ("end EventPlot_0105_02");
		Clean ();
	}
}
