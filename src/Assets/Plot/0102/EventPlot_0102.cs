/*
 * Plays a set of short scripted dialogue scenes, one EventPlot subclass per scene, and each
 * overrides PlaySub as a Unity coroutine. Every scene runs the same steps: FadeIn, create casts,
 * slide them on from off-screen, wait, open the window, then alternate MoveToTop,
 * PrintSubtitleWithSpeed and WaitSubtitle for each spoken line. Most scenes then announce and
 * apply a game effect, and every scene ends with Wait, FadeOut and Clean. Each step is a yield
 * return StartCoroutine, so the next step starts only after that coroutine finishes, and only the
 * unyielded MoveTo calls overlap. The classes declare no fields of their own, so any state they
 * share is reached through EventPlot base calls and the SaveData calls.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Two-cast scene whose reward raises power through AddSpecaPower rather than AddBuff.
/// </summary>
public class EventPlot_0102_02 : EventPlot
{
	#region implemented abstract members of EventPlot

	protected override IEnumerator	PlaySub ()
	{
		print ("begin EventPlot_0102_02");
		// FadeIn is awaited before any cast is created, so the casts appear only after the fade
		// has finished.
		yield return StartCoroutine(FadeIn());

		EventCast	reimu = CreateCast(CharType.Reimu);
		EventCast	remilia = CreateCast(CharType.Remilia);

		// Both casts start outside opposite screen edges, so the MoveTo calls below bring them on
		// from the left and the right.
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		remilia.SetPosition(EventCast.Alignment.Outside_Right);

		// MoveTo is not yielded, so both casts start moving in the same frame and animate together
		// while the script runs on.
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		remilia.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);

		// This Wait passes the same 1f as the MoveTo calls above, which gives the slide-in time to
		// play out before the window opens. A shorter wait would open the window while the casts
		// are still moving.
		yield return StartCoroutine(Wait(1f));
		// The window opens only after the casts are placed, and every subtitle below is printed
		// after this point.
		yield return StartCoroutine(AutoOpenWindow());

		// Each spoken line is preceded by MoveToTop on its speaker, so the cast whose line is
		// printed is the one raised.
		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("なんかすごいことになってるわね、あの春告精。");
		// The value changes from line to line (1.47f here, 3.53f for the longer line below), so
		// each wait is set for its own text. Editing a line's text means retuning its value.
		yield return StartCoroutine(WaitSubtitle(1.47f));

		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("あら、怖気づいたのかしら？");
		yield return StartCoroutine(WaitSubtitle(0.87f));

		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("ご挨拶ね。\n博麗の巫女たるこの私が、妖精ごときに遅れをとるわけないでしょう。何言うのかしら、この吸血鬼は。");
		yield return StartCoroutine(WaitSubtitle(3.53f));

		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("フフフ…\nそれは頼もしいことね。期待しているわ。");
		yield return StartCoroutine(WaitSubtitle(1.6f));

		// Effect announcements always run in this order: sound, SystemMessage, then
		// WaitSubtitle(0f). The effect itself is applied only after that wait returns.
		PlaySE (EventSE.Good);
		SystemMessage ("味方のパワーゲージが3上昇した！");
		yield return StartCoroutine(WaitSubtitle(0f));

		// Runs after the announcement, so the message is shown before the value changes. The
		// arguments 0 and 3f are passed as they stand.
		AddSpecaPower (0, 3f);

		// Short pause so the last message is not cut off by the fade.
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print ("end EventPlot_0102_02");
		// Clean runs last, after FadeOut has completed, so the casts created above stay in place
		// until the screen has faded.
		Clean();
	}

	#endregion
}
/// <summary>
/// Reimu and Alice scene that ends with an attack buff on Alice.
/// </summary>
public class EventPlot_0102_03 : EventPlot
{
	#region implemented abstract members of EventPlot

	protected override IEnumerator	PlaySub ()
	{
		print ("begin EventPlot_0102_03");
		yield return StartCoroutine(FadeIn());

		EventCast	reimu = CreateCast(CharType.Reimu);
		EventCast	alice = CreateCast(CharType.Alice);

		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		alice.SetPosition(EventCast.Alignment.Outside_Right);

		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		alice.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow());

		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("あんた何してるのよ。");
		yield return StartCoroutine(WaitSubtitle(0.67f));
		
		MoveToTop(alice);
		PrintSubtitleWithSpeed ("もらった絵本、読んでるのよ。");
		yield return StartCoroutine(WaitSubtitle(0.93f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("呑気なもんねえ。貴方もその本に出てくる魔法使いの弟子のように、何かやらかしたんじゃないの？");
		yield return StartCoroutine(WaitSubtitle(3f));

		MoveToTop(alice);
		PrintSubtitleWithSpeed ("失礼ね、そんなことしたりしないわよ。");
		yield return StartCoroutine(WaitSubtitle(1.2f));

		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("あら、そんなこと言い切れるのかしら？\n貴方が何かやらかしたときに手を上げて止めてくれる人、いないでしょ？");
		yield return StartCoroutine(WaitSubtitle(3.47f));

		MoveToTop(alice);
		PrintSubtitleWithSpeed ("必要ないわ。\nそんな事態になることなんてあるわけないもの。");
		yield return StartCoroutine(WaitSubtitle(1.93f));

		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("本当に？怪しいものね。");
		yield return StartCoroutine(WaitSubtitle(0.73f));

		PlaySE (EventSE.Good);
		SystemMessage ("アリスの攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0f));

		// Both float arguments are 50f here. Scene 05 grants the same buff type to the same
		// character with 30f and 100f, so the two rewards differ only in these numbers.
		AddBuff(CharType.Alice, BuffEffect.Type.AttackBonus, 50f, 50f);

		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());

		print ("end EventPlot_0102_03");
		Clean();
	}

	#endregion
}
/// <summary>
/// Penalty scene: it plays EventSE.Bad and passes a negative value to AddBuff.
/// </summary>
public class EventPlot_0102_04 : EventPlot
{
	#region implemented abstract members of EventPlot
	
	protected override IEnumerator	PlaySub ()
	{
		print ("begin EventPlot_0102_04");
		yield return StartCoroutine(FadeIn());
		
		EventCast	remilia = CreateCast(CharType.Remilia);
		EventCast	lilywhite = CreateCast(CharType.Lilywhite);
		
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		lilywhite.SetPosition(EventCast.Alignment.Outside_Right);
		
		remilia.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		lilywhite.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed ("ふにゃ～。\n春ですよ？");
		yield return StartCoroutine(WaitSubtitle(0.73f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("ものすごい酔っぱらいっぷりねぇ。");
		yield return StartCoroutine(WaitSubtitle(1.07f));
		
		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed ("酔っ払ってなんかないです！\n春なんです！");
		yield return StartCoroutine(WaitSubtitle(1.33f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("こ、こら、顔を近づけない！\n酒臭いわ！");
		yield return StartCoroutine(WaitSubtitle(1.27f));
		
		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed ("ふにゃ～。");
		yield return StartCoroutine(WaitSubtitle(0.33f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("こ、こらー！\nやめなさい！");
		yield return StartCoroutine(WaitSubtitle(0.87f));
		
		PlaySE (EventSE.Bad);
		SystemMessage ("レミリアの防御力が低下した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		
		// A negative first value (-30f) with DefenseBonus is how a decrease is expressed. No
		// separate lowering call appears in this file.
		AddBuff(CharType.Remilia, BuffEffect.Type.DefenseBonus, -30f, 20f);
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0102_04");
		Clean();
	}
	
	#endregion
}
/// <summary>
/// Remilia and Alice scene with eight alternating spoken lines, more than any other scene here.
/// </summary>
public class EventPlot_0102_05 : EventPlot
{
	#region implemented abstract members of EventPlot
	
	protected override IEnumerator	PlaySub ()
	{
		print ("begin EventPlot_0102_05");
		yield return StartCoroutine(FadeIn());
		
		EventCast	remilia = CreateCast(CharType.Remilia);
		EventCast	alice = CreateCast(CharType.Alice);
		
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		alice.SetPosition(EventCast.Alignment.Outside_Right);
		
		remilia.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		alice.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(alice);
		PrintSubtitleWithSpeed ("…私ってそんなに何かやらかしそうに見える？");
		yield return StartCoroutine(WaitSubtitle(1.4f));

		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("霊夢に何か吹き込まれたの？\nそれとも、何か本当にやらかしたのかしら？");
		yield return StartCoroutine(WaitSubtitle(2.27f));

		MoveToTop(alice);
		PrintSubtitleWithSpeed ("そんなことは…しないわよ。でも、そんな風に見えるのかなって。");
		yield return StartCoroutine(WaitSubtitle(2f));

		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("そうねえ…あなたは、客観的に自分を見ることが出来る魔法使いだと思うわよ。\n余計な心配じゃないかしら。");
		yield return StartCoroutine(WaitSubtitle(3.33f));

		MoveToTop(alice);
		PrintSubtitleWithSpeed ("ありがとう…。\nガラにもなく心配性になっちゃったかしら。");
		yield return StartCoroutine(WaitSubtitle(1.87f));

		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("フフフ…\n白黒魔法使いがいないから調子が出ないのかしら？");
		yield return StartCoroutine(WaitSubtitle(1.87f));

		MoveToTop(alice);
		PrintSubtitleWithSpeed ("だから、魔理沙は何も関係ないって言ってるでしょ！");
		yield return StartCoroutine(WaitSubtitle(1.6f));

		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("強いて言えば、そういうところかしらねぇ。\n他人から心配されるところは。\nフフフ…。");
		yield return StartCoroutine(WaitSubtitle(2.73f));
		
		PlaySE (EventSE.Good);
		SystemMessage ("アリスの攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		
		// Same target and buff type as scene 03, but with 30f and 100f instead of 50f and 50f.
		AddBuff(CharType.Alice, BuffEffect.Type.AttackBonus, 30f, 100f);
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0102_05");
		Clean();
	}
	
	#endregion
}
/// <summary>
/// Scene that lowers Cirno's speed.
/// </summary>
public class EventPlot_0102_06 : EventPlot
{
	#region implemented abstract members of EventPlot
	
	protected override IEnumerator	PlaySub ()
	{
		print ("begin EventPlot_0102_06");
		yield return StartCoroutine(FadeIn());
		
		EventCast	cirno = CreateCast(CharType.Cirno);
		EventCast	lilywhite = CreateCast(CharType.Lilywhite);
		
		cirno.SetPosition(EventCast.Alignment.Outside_Left);
		lilywhite.SetPosition(EventCast.Alignment.Outside_Right);
		
		cirno.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		lilywhite.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(cirno);
		PrintSubtitleWithSpeed ("リリー、ど、どうしたの？");
		yield return StartCoroutine(WaitSubtitle(0.8f));

		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed ("ふにゃ～。");
		yield return StartCoroutine(WaitSubtitle(0.33f));

		MoveToTop(cirno);
		PrintSubtitleWithSpeed ("何この匂い！？");
		yield return StartCoroutine(WaitSubtitle(0.47f));

		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed ("ふにゃ～。");
		yield return StartCoroutine(WaitSubtitle(0.33f));

		MoveToTop(cirno);
		PrintSubtitleWithSpeed ("ふ、ふにゃ～。");
		yield return StartCoroutine(WaitSubtitle(0.47f));
		
		PlaySE (EventSE.Bad);
		SystemMessage ("チルノの速度が低下した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		
		// SpeedBonus uses small magnitudes (-3f here, 5f in scene 08), while attack, defense and
		// intellect use 30f to 300f.
		AddBuff(CharType.Cirno, BuffEffect.Type.SpeedBonus, -3f, 30f);
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0102_06");
		Clean();
	}
	
	#endregion
}
/// <summary>
/// Short scene with three spoken lines that lowers Koakuma's intellect.
/// </summary>
public class EventPlot_0102_07 : EventPlot
{
	#region implemented abstract members of EventPlot
	
	protected override IEnumerator	PlaySub ()
	{
		print ("begin EventPlot_0102_07");
		yield return StartCoroutine(FadeIn());
		
		EventCast	koakuma = CreateCast(CharType.Koakuma);
		EventCast	lilywhite = CreateCast(CharType.Lilywhite);
		
		koakuma.SetPosition(EventCast.Alignment.Outside_Left);
		lilywhite.SetPosition(EventCast.Alignment.Outside_Right);
		
		koakuma.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		lilywhite.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);

		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(koakuma);
		PrintSubtitleWithSpeed ("きゃー！\nこっち来ないでください！");
		yield return StartCoroutine(WaitSubtitle(1.13f));

		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed ("ふにゃ～。");
		yield return StartCoroutine(WaitSubtitle(0.33f));
		
		MoveToTop(koakuma);
		PrintSubtitleWithSpeed ("きゃー！\nパチュリー様、助けてー！");
		yield return StartCoroutine(WaitSubtitle(1.13f));
		
		PlaySE (EventSE.Bad);
		SystemMessage ("小悪魔の知力が低下した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		
		// IntellectBonus at -50f. Like the other negative buffs here, it follows an EventSE.Bad
		// sound.
		AddBuff(CharType.Koakuma, BuffEffect.Type.IntellectBonus, -50f, 30f);
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0102_07");
		Clean();
	}
	
	#endregion
}
/// <summary>
/// Solo scene that raises five stats in a row, each through BuffTarget.EnemyParty2.
/// </summary>
public class EventPlot_0102_08 : EventPlot
{
	#region implemented abstract members of EventPlot
	
	protected override IEnumerator	PlaySub ()
	{
		print ("begin EventPlot_0102_08");
		yield return StartCoroutine(FadeIn());
		
		// Only one cast is created, so it moves to Center instead of a Mid position.
		EventCast	lilywhite = CreateCast(CharType.Lilywhite);
		
		lilywhite.SetPosition(EventCast.Alignment.Outside_Right);
		
		lilywhite.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed ("なんで誰も聞いてくれないんですか！\n私が春だと言ったら、春なんです！\n…ふにゃ～。");
		yield return StartCoroutine(WaitSubtitle(2.73f));
		
		PlaySE (EventSE.Good);
		SystemMessage ("リリーホワイトの攻撃力が大幅に上昇した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		
		// Uses the BuffTarget overload of AddBuff instead of a CharType. Attack, defense and
		// intellect get 300f, speed and range get 5f, and all five share 125f as the second value.
		AddBuff(BuffTarget.EnemyParty2, BuffEffect.Type.AttackBonus, 300f, 125f);
		
		PlaySE (EventSE.Good);
		SystemMessage ("リリーホワイトの防御力が大幅に上昇した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		
		// Each of the five buffs has its own sound, message and wait, and is applied only after
		// its own message. Removing one block leaves the others unchanged.
		AddBuff(BuffTarget.EnemyParty2, BuffEffect.Type.DefenseBonus, 300f, 125f);

		PlaySE (EventSE.Good);
		SystemMessage ("リリーホワイトの知力が大幅に上昇した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		
		AddBuff(BuffTarget.EnemyParty2, BuffEffect.Type.IntellectBonus, 300f, 125f);

		PlaySE (EventSE.Good);
		SystemMessage ("リリーホワイトの移動速度が大幅に上昇した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		
		AddBuff(BuffTarget.EnemyParty2, BuffEffect.Type.SpeedBonus, 5f, 125f);

		PlaySE (EventSE.Good);
		SystemMessage ("リリーホワイトの射程が大幅に上昇した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		
		AddBuff(BuffTarget.EnemyParty2, BuffEffect.Type.RangeBonus, 5f, 125f);

		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0102_08");
		Clean();
	}
	
	#endregion
}
/// <summary>
/// Three-cast scene that also writes unlocks to SaveData.
/// </summary>
public class EventPlot_0102_09 : EventPlot
{
	#region implemented abstract members of EventPlot

	protected override IEnumerator	PlaySub ()
	{
		print ("begin EventPlot_0102_09");
		yield return StartCoroutine(FadeIn());
		
		EventCast	reimu = CreateCast(CharType.Reimu);
		EventCast	remilia = CreateCast(CharType.Remilia);
		EventCast	lilywhite = CreateCast(CharType.Lilywhite);
		
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		// Reimu and Remilia both start at Outside_Left but end at Mid_Left and Left, so they enter
		// from the same side and then separate.
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		lilywhite.SetPosition(EventCast.Alignment.Outside_Right);
		
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		remilia.MoveTo(EventCast.Alignment.Left, 1f, iTween.EaseType.easeOutBack);
		lilywhite.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed ("ふにゃ～…。\nZZZ…。");
		yield return StartCoroutine(WaitSubtitle(0.7f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("やれやれ、やっと取り押さえたわね。");
		yield return StartCoroutine(WaitSubtitle(1.13f));

		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("まったく、誰がこんなに酔いつぶれるまで呑ませたのかしらねぇ…。");
		yield return StartCoroutine(WaitSubtitle(2.07f));

		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("そんなの決まってるじゃない。\nこれから向かう先にいる誰かさんよ。");
		yield return StartCoroutine(WaitSubtitle(2.13f));

		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("まあそうでしょうねぇ。\nで、どうするのかしら？");
		yield return StartCoroutine(WaitSubtitle(1.53f));

		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("私は、方針の変更を宣言した覚えはないわよ？");
		yield return StartCoroutine(WaitSubtitle(1.4f));

		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("はいはい。\nそれじゃ引き続き白玉楼を…って、冥界のほうから誰かこっちへ来るわね。");
		yield return StartCoroutine(WaitSubtitle(2.67f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("あれは…？\nずいぶんにぎやかね。ということは…。");
		yield return StartCoroutine(WaitSubtitle(1.6f));

		
		// This check keeps the announcement to the first unlock: if Lilywhite is already unlocked,
		// no sound or message plays and UnlockChar is skipped.
		if (!SaveData.IsCharUnlocked (CharType.Lilywhite))
		{
			PlaySE (EventSE.Unlock);
			SystemMessage ("リリーホワイトが使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0f));
			
			// The save is updated after the message wait, so the unlock is written only once the
			// scene reaches this point.
			SaveData.UnlockChar (CharType.Lilywhite);
		}

		// Same guard pattern for the scenario unlock. The two checks are independent, so either
		// message, both or neither may appear.
		if (!SaveData.IsScenarioUnlocked (1, 3))
		{
			PlaySE (EventSE.Unlock);
			SystemMessage ("Chapter2-4がアンロックされました。");
			yield return StartCoroutine(WaitSubtitle(0f));
			
			// Called with the same (1, 3) arguments as the check above. The pair must stay in
			// step, or the message could repeat on every replay.
			SaveData.UnlockScenario (1, 3);
		}
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0102_09");
		Clean();
	}
	
	#endregion
}
/// <summary>
/// Three-cast scene that ends with all casts leaving the screen instead of a reward.
/// </summary>
public class EventPlot_0102_10 : EventPlot
{
	#region implemented abstract members of EventPlot
	
	protected override IEnumerator	PlaySub ()
	{
		print ("begin EventPlot_0102_10");
		yield return StartCoroutine(FadeIn());
		
		EventCast	reimu = CreateCast(CharType.Reimu);
		EventCast	remilia = CreateCast(CharType.Remilia);
		EventCast	alice = CreateCast(CharType.Alice);
		
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		// All three casts start at Outside_Left and spread to Mid_Left, Left and Mid_Right.
		alice.SetPosition(EventCast.Alignment.Outside_Left);
		
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		remilia.MoveTo(EventCast.Alignment.Left, 1f, iTween.EaseType.easeOutBack);
		alice.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("ふう…。\n完全に見失ったわね。\nどう？アリス。");
		yield return StartCoroutine(WaitSubtitle(1.53f));

		MoveToTop (alice);
		PrintSubtitleWithSpeed ("目に付く場所にこの絵本だけ置いてあったわ。");
		yield return StartCoroutine(WaitSubtitle(1.4f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("「魔法使いの弟子」懐かしいわね。");
		yield return StartCoroutine(WaitSubtitle(1.07f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("霊夢がこんな絵本を知ってるなんて、意外ね。");
		yield return StartCoroutine(WaitSubtitle(1.4f));

		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("私だって絵本くらい読んで育ったわよ。古今東西関係なくなんでも読んだものよ。\n…で、アリスはこれからどうするの？");
		yield return StartCoroutine(WaitSubtitle(3.67f));

		MoveToTop (alice);
		PrintSubtitleWithSpeed ("せっかくだし、お礼くらいはしておきたいんだけど。");
		yield return StartCoroutine(WaitSubtitle(1.6f));

		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("フフフ…。\nじゃあ、私たちと一緒に白玉楼に乗り込む？");
		yield return StartCoroutine(WaitSubtitle(1.73f));

		MoveToTop (alice);
		PrintSubtitleWithSpeed ("うーん…。\n確実にいるなら、それでもいいかしら…。");
		yield return StartCoroutine(WaitSubtitle(1.67f));

		// This is the only spoken line in the file with no MoveToTop before it, so no cast is
		// raised for it. The order stays as MoveToTop(alice) at the line above left it.
		PrintSubtitleWithSpeed ("だ、誰かー！\n誰か助けてくださいー！");
		yield return StartCoroutine(WaitSubtitle(1.2f));

		MoveToTop (alice);
		PrintSubtitleWithSpeed ("？\n何かしら？");
		yield return StartCoroutine(WaitSubtitle(0.47f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed ("どっかで聞いたことある声ね。");
		yield return StartCoroutine(WaitSubtitle(0.93f));
		
		MoveToTop(remilia);
		PrintSubtitleWithSpeed ("あれは…小悪魔？");
		yield return StartCoroutine(WaitSubtitle(0.53f));

		// The exit moves use 0.5f, half the entry value, and are not yielded, so all three casts
		// leave together.
		reimu.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		remilia.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);
		alice.MoveTo(EventCast.Alignment.Outside_Right, 0.5f, iTween.EaseType.easeOutBack);

		// Wait(0.5f) matches the 0.5f exit, so the casts finish moving before FadeOut starts.
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0102_10");
		Clean();
	}
	
	#endregion
}
/// <summary>
/// Shortest scene: one line from a single cast, with no effect step.
/// </summary>
public class EventPlot_0102_50 : EventPlot
{
	#region implemented abstract members of EventPlot
	
	protected override IEnumerator	PlaySub ()
	{
		print ("begin EventPlot_0102_50");
		yield return StartCoroutine(FadeIn());
		
		EventCast	lilywhite = CreateCast(CharType.Lilywhite);
		
		lilywhite.SetPosition(EventCast.Alignment.Outside_Right);
		
		lilywhite.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed ("は～～～る～～～で～～～す～～～よ～～～！");
		yield return StartCoroutine(WaitSubtitle(1.4f));

		// With no effect to announce, the closing Wait follows the single subtitle directly.
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0102_50");
		Clean();
	}
	
	#endregion
}
