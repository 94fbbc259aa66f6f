/*
 * Plays a run of scripted dialogue scenes, each a subclass of EventPlot that overrides the PlaySub
 * coroutine. Every scene runs in the same order: log a begin marker, fade in, create casts, set
 * them at an Outside alignment and tween them to their slots, then open the message window. Each
 * line of dialogue is a MoveToTop on the speaker, then PrintSubtitleWithSpeed, then a yielded
 * WaitSubtitle. Some scenes then play a sound and show a system message, and only after that
 * message's wait returns do they apply a buff, a power gain or a save-data unlock. Each scene ends
 * with FadeOut, an end marker and Clean as its last call.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// A two-cast scene that ends by adding an AttackBonus buff to CharType.Runasa.
/// </summary>
public class EventPlot_0105_07 : EventPlot
{
	/// <summary>
	/// Each yield return StartCoroutine(...) suspends this coroutine until the nested one finishes,
	/// so every step below runs strictly after the one before it, across frames.
	/// </summary>
	protected override IEnumerator PlaySub()
	{
		// print is MonoBehaviour.print and writes to the Unity console, so the begin and end
		// markers bracket the scene in the log.
		print ("begin EventPlot_0105_07");
		
		//★フェードイン
		yield return StartCoroutine (FadeIn());
		
		// The casts are created only after the fade-in coroutine has completed, so they are not in
		// place while the screen is fading in.
		EventCast runasa = CreateCast(CharType.Runasa);
		EventCast yuyuko = CreateCast(CharType.Yuyuko);
		
		// SetPosition gives each cast its starting alignment before any MoveTo runs, so each tween
		// starts from the Outside edge named here.
		runasa.SetPosition(EventCast.Alignment.Outside_Left);
		yuyuko.SetPosition(EventCast.Alignment.Outside_Right);
		
		// Neither MoveTo is yielded, so both tweens start in the same frame and run side by side,
		// each over 1.00 with easeOutBack.
		runasa.MoveTo(EventCast.Alignment.Mid_Left,1.00f,iTween.EaseType.easeOutBack);
		yuyuko.MoveTo(EventCast.Alignment.Mid_Right,1.00f,iTween.EaseType.easeOutBack);
		
		// This wait is given the same 1.00 as the MoveTo duration, so the message window is not
		// opened until the time for both entrances has passed.
		yield return StartCoroutine(Wait(1.00f));
		
		yield return StartCoroutine(AutoOpenWindow (0.5f));
		
		// Each line of dialogue first calls MoveToTop on its speaker and then prints. Only the
		// WaitSubtitle argument changes from line to line: 0.270 here for a short line, 4.000 for
		// the longest line in this scene.
		MoveToTop (runasa);
		PrintSubtitleWithSpeed ("あの…。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.270f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("あら、プリズムリバーの。\nこの前のお酒、美味しかった～？", 0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(1.870f));
		
		MoveToTop (runasa);
		PrintSubtitleWithSpeed ("え、ええ。その節は…。\nところで、あれをリリーホワイトに飲ませた件なんですけど…。", 0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(2.730f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("ああ、ごめんなさいね～。\n別に騙すつもりはなかったんだけど、私はここから離れるわけにはいかなかったし、妖夢じゃあねえ…。", 0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(4.000f));
		
		MoveToTop (runasa);
		PrintSubtitleWithSpeed ("はあ…。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.270f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("あれかなりいいお酒だから、それに免じて許して♪\nね？",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(1.730f));
		
		MoveToTop (runasa);
		PrintSubtitleWithSpeed ("は、はい…。",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(0.400f));
		
		//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("ルナサの攻撃力が上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle(0.000f));
		
		// AddBuff runs only once the WaitSubtitle(0.000f) after the system message has returned.
		// The sound and message therefore come first, and the buff lands after them. The 50f, 50f
		// arguments are passed as they stand.
		AddBuff (CharType.Runasa, BuffEffect.Type.AttackBonus, 50f, 50f);
		
		//0.5秒待つ
		yield return StartCoroutine(Wait (0.500f));
		//★フェードアウト
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0105_07");
		
		// Clean is the final call and runs only after FadeOut has finished and the end marker is
		// logged.
		Clean ();
	}
}

/// <summary>
/// A two-cast scene that ends by adding a DefenseBonus buff to each of its two casts.
/// </summary>
public class EventPlot_0105_08 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0105_08");
		
		//★フェードイン
		yield return StartCoroutine (FadeIn());
		
		
		EventCast meruran = CreateCast(CharType.Meruran);
		EventCast ririka = CreateCast(CharType.Ririka);
		
		meruran.SetPosition(EventCast.Alignment.Outside_Left);
		ririka.SetPosition(EventCast.Alignment.Outside_Right);
		
		// Both entrance tweens start together here, and the Wait(1.00f) below is given the same
		// length.
		meruran.MoveTo(EventCast.Alignment.Mid_Left,1.00f,iTween.EaseType.easeOutBack);
		ririka.MoveTo(EventCast.Alignment.Mid_Right,1.00f,iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1.00f));
		
		yield return StartCoroutine(AutoOpenWindow (0.5f));
		
		// CharType.Ririka speaks first, though CharType.Meruran was created first. The speaking
		// order comes only from the MoveToTop calls and does not depend on creation order.
		MoveToTop (ririka);
		PrintSubtitleWithSpeed ("ねえ、メルラン姉。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.600f));
		
		MoveToTop (meruran);
		PrintSubtitleWithSpeed ("なあに？リリカ。", 0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(0.530f));
		
		MoveToTop (ririka);
		PrintSubtitleWithSpeed ("ルナサ姉が、幽々子さんにあのお酒の件問いただすって言ってたけど、大丈夫かなあ。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (2.600f));
		
		MoveToTop (meruran);
		PrintSubtitleWithSpeed ("なにいってんの、大丈夫なわけないじゃない。", 0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(1.400f));
		
		MoveToTop (ririka);
		PrintSubtitleWithSpeed ("だよねー。",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(0.330f));
		
		MoveToTop (meruran);
		PrintSubtitleWithSpeed ("幽々子さんに敵うわけないわよ。\n適当に言いくるめられて終わりね、間違いなく。", 0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(2.530f));
		
		MoveToTop (ririka);
		PrintSubtitleWithSpeed ("幸薄いな…ルナサ姉…。",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(0.730f));
		
				//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("メルランの防御力が上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle(0.000f));
		// Each cast's buff has its own sound, message and zero-argument WaitSubtitle. The two
		// DefenseBonus buffs are therefore applied one after the other, this one only after its
		// message wait returns.
		AddBuff (CharType.Meruran, BuffEffect.Type.DefenseBonus, 100f, 50f);
		
		//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("リリカの防御力が上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle(0.000f));
		// This uses the same 100f, 50f values as the buff before it. Changing one cast's buff does
		// not change the other's.
		AddBuff (CharType.Ririka, BuffEffect.Type.DefenseBonus, 100f, 50f);
		
		//0.5秒待つ
		yield return StartCoroutine(Wait (0.500f));
		//★フェードアウト
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0105_08");
		
		// Clean runs last, after the fade-out has completed.
		Clean ();
	}
}

/// <summary>
/// A five-cast scene that ends by unlocking two characters and one scenario in SaveData, each only
/// if it is not unlocked yet.
/// </summary>
public class EventPlot_0105_09 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0105_09");
		
		//★フェードイン
		yield return StartCoroutine (FadeIn());
		
		//幻想卿組登場
		EventCast yukari = CreateCast(CharType.Yukari);
		// CharType.Yukari is created with the others but left out of the first group of moves. It
		// stays at its starting alignment until the later line that calls it out.
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast remilia = CreateCast(CharType.Remilia);
		EventCast yuyuko = CreateCast(CharType.Yuyuko);
		EventCast youmu = CreateCast(CharType.Youmu);
			
		// Two casts start at Outside_Left and three at Outside_Right. They separate only when
		// MoveTo sends each one to its own slot.
		yukari.SetPosition(EventCast.Alignment.Outside_Right);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		yuyuko.SetPosition(EventCast.Alignment.Outside_Right);
		youmu.SetPosition(EventCast.Alignment.Outside_Right);
			
		// Four of the five casts tween in together. The Left and Right slots take the outer pair,
		// and Mid_Left and Mid_Right take the inner pair.
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		yuyuko.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		youmu.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1.00f));
		
		yield return StartCoroutine(AutoOpenWindow (0.5f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("もうだめ～\n私たちの負けよ～。",0.06666667f);
		// Each of the following lines uses the same speed argument, 0.06666667f. Only the
		// WaitSubtitle value is set per line.
		yield return StartCoroutine(WaitSubtitle (1.070f));
		
		MoveToTop (youmu);
		
		PrintSubtitleWithSpeed ("申し訳ありません、幽々子様…。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.000f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("いい加減、馬鹿なことはやめてよね。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.130f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("仕方ないわねえ。\n今回は霊夢の顔に免じて諦めてあ・げ・る♪",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.930f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("そうじゃないでしょ、ホントもう騒動起こさないで。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.600f));
		
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("The devil is not so black as he's painted.\n鬼のなかにも仏がいる、幽霊の中にもまともな感情はあるってことじゃない？",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (3.800f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("あんたが白玉楼で異変が起きてるっていうからわざわざ来たのに！\nこんなことだったらお茶飲んでれば良かったわよ！",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (3.600f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("あら、実際に計画が成功して西行妖を満開にさせるようなことがあったら、立派な異変でしょう？",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (2.930f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("そうだけど…。\n結局起きてたのは、「リリーホワイトが酔っ払って暴れていた」ってだけなのよね…。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (3.130f));
		
		// The same cast speaks twice in a row here, and MoveToTop is called again anyway, which
		// keeps every line in the same call pattern.
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("…それにしたっておかしいわ…。\nどうしてレミリアがそんな事知ってたのよ。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (2.400f));
		
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("さあ…。\nどうしてかしらねぇ。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.000f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("あからさまに怪しいじゃない！\nそもそも、出不精なあんたがこんなところまでノコニコ出張ってきてる時点で腑に落ちないのよ！",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (3.930f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("あ、そうそう。盛り上がってるところ悪いんだけど…\nそもそもの「リリーホワイトを利用した西行妖満開計画」ってやつ？あれウソだから～。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (4.330f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("なんですって！？",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.530f));
		
		MoveToTop (youmu);
		PrintSubtitleWithSpeed ("え！？\nど、どういうことですか、幽々子様！？",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.470f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("ごめんね～、妖夢。\n全部、紫の計画なのよ～。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.470f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("…今日という今日は堪忍袋の緒が切れたわ！\n出てきなさい、紫！\nいるんでしょう！？",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (2.670f));
		
		// The entrance for CharType.Yukari is its own tween to Center, followed by its own 1.0
		// wait. The move's time has passed before that cast's first line is printed.
		yukari.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait (1.0f));
		
		MoveToTop (yukari);
		PrintSubtitleWithSpeed ("呼んだかしら、霊夢？",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.670f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("呼んだかしらじゃないわよ、紫！\nキッチリ全部説明してもらうわよ！",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (2.130f));
		
		MoveToTop (yukari);
		PrintSubtitleWithSpeed ("まあまあ慌てないの。\nただ教えるんじゃ面白く無いわ。\n私たちに勝ったら、全部話してあげるわ。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (3.070f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("私たち？\nたちって紫と誰よ。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.930f));
		
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("フフフ…。\n私よ、霊夢。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.800f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("レミリア！？\nあんた…。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.800f));
		
		// Each unlock is guarded by a SaveData check, so replaying this scene skips the sound and
		// message for anything already unlocked. UnlockChar is called only after the message wait
		// returns.
		if (!SaveData.IsCharUnlocked (CharType.Yuyuko))
		{
			//SE再生
			PlaySE (EventSE.Unlock);
			//システムメッセージ
			SystemMessage ("西行寺幽々子が使用可能になりました。");
			//最後のセリフをプリントアウトしきったら
			yield return StartCoroutine(WaitSubtitle (0.000f));
			SaveData.UnlockChar (CharType.Yuyuko);
		}
		// This is the same guarded pattern as above, applied to CharType.Youmu, and it is checked
		// independently of the first unlock.
		if (!SaveData.IsCharUnlocked (CharType.Youmu))
		{
			//SE再生
			PlaySE (EventSE.Unlock);
			//システムメッセージ
			SystemMessage ("魂魄妖夢が使用可能になりました。");
			//最後のセリフをプリントアウトしきったら
			yield return StartCoroutine(WaitSubtitle (0.000f));
			SaveData.UnlockChar (CharType.Youmu);
		}
		// The same pair (1, 6) goes to IsScenarioUnlocked and UnlockScenario, so the guard tests
		// the very flag that is then set. Change both calls together.
		if (!SaveData.IsScenarioUnlocked (1, 6))
		{
			//SE再生
			PlaySE (EventSE.Unlock);
			//システムメッセージ
			SystemMessage ("Chapter2-7がアンロックされました。");
			//最後のセリフをプリントアウトしきったら
			yield return StartCoroutine(WaitSubtitle (0.000f));
			SaveData.UnlockScenario (1, 6);
		}
		
		//★フェードアウト
		yield return StartCoroutine(FadeOut());
		
		// Unlike the scenes with rewards or closing lines, no Wait(0.500f) precedes the fade-out
		// here. FadeOut starts right after the last unlock or, if none ran, after the last line.
		print ("end EventPlot_0105_09");
		
		// Clean is the last call, after FadeOut has completed.
		Clean ();
	}
}

/// <summary>
/// A four-cast scene with dialogue only, with no buffs, power gains or unlocks.
/// </summary>
public class EventPlot_0105_10 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0105_10");
		
		//★フェードイン
		yield return StartCoroutine (FadeIn());
		
		
		
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast remilia = CreateCast(CharType.Remilia);
		EventCast yuyuko = CreateCast(CharType.Yuyuko);
		// CharType.Youmu is created and set at Outside_Right but gets no MoveTo in the first
		// group. It does not enter until the two-cast move later in this scene.
		EventCast youmu = CreateCast(CharType.Youmu);
		
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		yuyuko.SetPosition(EventCast.Alignment.Outside_Right);
		youmu.SetPosition(EventCast.Alignment.Outside_Right);
		
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		// Only three casts tween here. CharType.Remilia takes Left, and the Right slot is free
		// until the later move.
		yuyuko.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		
		
		yield return StartCoroutine(Wait(1.00f));
		
		//メッセージボックスを自動表示
		yield return StartCoroutine(AutoOpenWindow (0.5f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("幽々子っ！",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.330f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("あらあら、どうしたの～霊夢、血相変えて。\n吸血鬼も御一緒とは不思議な組み合わせだこと～。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (2.930f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("どうしたのじゃないわよ。\nあんたが良からぬことを企んでるって聞いてやってきたのよ。なんでリリーホワイトにお酒を飲ませたの？",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(4.070f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("ああそれ～？\n紫からいいコト聞いたのよ～。\nだから試してみようかな～と思ってね♪",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(2.670f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("紫から？\nいいコトって何よ。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.930f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("それがね、春告精は、酔っ払ってる間に春にしようとしてもできないんだって～。春にしようとしたことを覚えていないから。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (3.730f));
		
		// CharType.Yuyuko speaks three lines in a row. Each line still gets its own MoveToTop,
		// print and wait.
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("でも、春にしようとした力は内に蓄えられていく…。\nこの幻想郷すべてを春にする力…それが凝縮されて溜まっていく…。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (3.730f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("そう、なかなか満開にならない、一本の桜を狂い咲きさせる程度の春が溜まるくらいにまで。\nまだ話す必要があるかしら～？",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (3.800f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("もう結構。\nホント進歩のない亡霊ね！",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.200f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("亡霊に進歩云々言われてもね～。\nむしろ、念願が叶うまでしつこく同じ事を繰り返す方が亡霊っぽいキャラクターじゃないかしら～？",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (4.070f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("減らず口もそこまでよ！\nどちらにしろあんたの目論見はもう破綻してるのよ。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (2.400f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("あら、そうかしら～？\nこちらとしては、またリリーホワイトにお酒を飲んでもらえばいいだけよ～。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (3.070f));
		
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("ですって。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.330f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("そんな気をおこせなくなるくらい、ギッタンギッタンにしてやるわ！",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (2.070f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("まあ、こわ～い。\n妖夢、助けて～♪",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.130f));
		
		// These two MoveTo calls run together, so CharType.Yuyuko moves out of Mid_Right to Right
		// while CharType.Youmu enters Mid_Right. The following 1.0 wait matches their shared
		// duration.
		yuyuko.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		youmu.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait (1.0f));
		
		MoveToTop (youmu);
		PrintSubtitleWithSpeed ("お任せください。\n幽々子様に仇なす者は全て斬ります！",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.730f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("頼もしいわ～♪",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.470f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("行くわよ！",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.330f));
		
		//0.5秒待つ
		yield return StartCoroutine(Wait (0.500f));
		//★フェードアウト
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0105_10");
		
		// Clean runs last, after the 0.500 pause and the fade-out.
		Clean ();
	}
}

/// <summary>
/// A single-cast scene with one line of dialogue for CharType.Yuyuko.
/// </summary>
public class EventPlot_0105_50 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0105_50");
		
		//★フェードイン
		yield return StartCoroutine (FadeIn());
		
		EventCast yuyuko = CreateCast(CharType.Yuyuko);
		
		yuyuko.SetPosition(EventCast.Alignment.Outside_Right);
		
		// With only one cast, it tweens to Center instead of a Mid slot.
		yuyuko.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1.00f));
		
		yield return StartCoroutine(AutoOpenWindow (0.5f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("さあ、たまには私の力、見せちゃおうかしら～♪",0.06666667f);
		// After this single line's wait, the scene pauses 0.500 and fades out.
		yield return StartCoroutine(WaitSubtitle (1.470f));
		
		//0.5秒待つ
		yield return StartCoroutine(Wait (0.500f));
		//★フェードアウト
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0105_50");
		
		Clean ();
	}
}

/// <summary>
/// A single-cast scene with one line of dialogue for CharType.Youmu.
/// </summary>
public class EventPlot_0105_51 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0105_51");
		
		//★フェードイン
		yield return StartCoroutine (FadeIn());
		
		EventCast youmu = CreateCast(CharType.Youmu);
		
		youmu.SetPosition(EventCast.Alignment.Outside_Right);
		// The cast starts at Outside_Right and tweens to Center over 1.0, and the Wait(1.00f)
		// below has the same length.
		youmu.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.00f));
		
		yield return StartCoroutine(AutoOpenWindow (0.5f));
		
		MoveToTop (youmu);
		PrintSubtitleWithSpeed ("妖怪が鍛えたこの楼観剣に…\n斬れぬものなど、あんまり無い！",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.930f));
		
		//0.5秒待つ
		yield return StartCoroutine(Wait (0.500f));
		//★フェードアウト
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0105_51");
		
		Clean ();
	}
}

/// <summary>
/// A four-cast scene that ends with a power gain and six buffs, three each on CharType.Yukari and
/// CharType.Remilia.
/// </summary>
public class EventPlot_0106_00 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0106_00");
		
		//★フェードイン
		yield return StartCoroutine (FadeIn());
		
		EventCast yukari = CreateCast(CharType.Yukari);
		EventCast remilia = CreateCast(CharType.Remilia);
		EventCast ran = CreateCast(CharType.Ran);
		EventCast sakuya = CreateCast(CharType.Sakuya);
		
		yukari.SetPosition(EventCast.Alignment.Outside_Right);
		remilia.SetPosition(EventCast.Alignment.Outside_Left);
		ran.SetPosition(EventCast.Alignment.Outside_Right);
		sakuya.SetPosition(EventCast.Alignment.Outside_Left);
		
		yukari.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		remilia.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		ran.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		// All four entrance tweens start in the same frame. The pairs on each side split between
		// the inner Mid slot and the outer slot.
		sakuya.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		
		//メッセージボックスを自動表示
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (yukari);
		PrintSubtitleWithSpeed ("それじゃ行くわよ、藍。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.730f));
		
		MoveToTop (ran);
		PrintSubtitleWithSpeed ("かしこまりました。\n正直、まだ事情を飲み込めていないのですが…。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (2.130f));
		
		MoveToTop (sakuya);
		PrintSubtitleWithSpeed ("実はわたくしも…。\nお嬢様、これは一体…。",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(1.400f));
		
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("フフフ…\n気にしないでいいわ、咲夜。\nとりあえず今は、私と一緒に戦いなさい。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (2.530f));
		
		MoveToTop (sakuya);
		PrintSubtitleWithSpeed ("はっ、承知いたしました。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.800f));
		
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("それにしても、不思議な共闘ね。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.000f));
		
		MoveToTop (yukari);
		PrintSubtitleWithSpeed ("たまにはこういうのもいいじゃない？",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.130f));
		
		MoveToTop (remilia);
		PrintSubtitleWithSpeed ("フフフ…\n悪くはないわね。",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (0.870f));
		
		//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("相手のパワーゲージが12上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle (0.000f));
		
		//パワーゲージ上昇
		AddSpecaPower (1, 12);
		
		//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("八雲紫の攻撃力が大幅に上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle (0.000f));
		// The power gain above passes 1 and 12, and the 12 matches the figure in the message shown
		// just before it, so change the two together. Each buff in this series follows its own
		// sound, message and wait, and all six pass 100f, 125f.
		AddBuff (CharType.Yukari, BuffEffect.Type.AttackBonus, 100f, 125f);
		
		//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("八雲紫の防御力が大幅に上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle (0.000f));
		// This follows the same pattern as the buff above, applying a DefenseBonus to
		// CharType.Yukari after its own message wait returns.
		AddBuff (CharType.Yukari, BuffEffect.Type.DefenseBonus, 100f, 125f);
		
		//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("八雲紫の知力が大幅に上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle (0.000f));
		// This completes the three stat buffs for CharType.Yukari: attack, defense and then
		// intellect.
		AddBuff (CharType.Yukari, BuffEffect.Type.IntellectBonus, 100f, 125f);
		
		//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("レミリアの攻撃力が大幅に上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle (0.000f));
		// The same three-step series now repeats for CharType.Remilia, with the same 100f, 125f
		// values.
		AddBuff (CharType.Remilia, BuffEffect.Type.AttackBonus, 100f, 125f);
		
		//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("レミリアの防御力が大幅に上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle (0.000f));
		AddBuff (CharType.Remilia, BuffEffect.Type.DefenseBonus, 100f, 125f);
		
		//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("レミリアの知力が大幅に上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle (0.000f));
		// This is the last of the six buffs. The 0.500 pause and fade-out follow it.
		AddBuff (CharType.Remilia, BuffEffect.Type.IntellectBonus, 100f, 125f);
		
		//0.5秒待つ
		yield return StartCoroutine(Wait (0.500f));
		//★フェードアウト
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0106_00");
		
		// Clean runs only after all six buffs and the fade-out are done.
		Clean ();
	}
}

/// <summary>
/// A three-cast scene that ends with a power gain for the side passed as 0.
/// </summary>
public class EventPlot_0106_01 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print ("begin EventPlot_0106_01");
		
		//★フェードイン
		yield return StartCoroutine (FadeIn());
		
		
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast yuyuko = CreateCast(CharType.Yuyuko);
		EventCast youmu = CreateCast(CharType.Youmu);
		
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		yuyuko.SetPosition(EventCast.Alignment.Outside_Right);
		youmu.SetPosition(EventCast.Alignment.Outside_Right);
		
		reimu.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		yuyuko.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		// The three casts take Left, Center and Right, and all three tweens run together.
		youmu.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		
		
		yield return StartCoroutine(Wait (1.00f));
		
		//メッセージボックスを自動表示
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("まったく、寄ってたかって…。\n本当に気分悪いわ！",0.06666667f);
		yield return StartCoroutine(WaitSubtitle (1.600f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("お～こわいこわい。\nでも、こうやって集まるのも久しぶりじゃない？\nせっかくだし、もう少し肩の力抜いたら～？",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(3.530f));
		
		MoveToTop (youmu);
		PrintSubtitleWithSpeed ("そうですよ。\n私が言うのもなんですが、霊夢さん、白玉楼来てからずっと怒りっぱなしですよ。",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(2.930f));
		
		MoveToTop (yuyuko);
		PrintSubtitleWithSpeed ("そうそう。\n何事も楽しむ心が大切なのよ～♪",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(1.400f));
		
		MoveToTop (reimu);
		// The power gain after this line passes 0 and 3, and the 3 matches the number in the
		// system message shown before it. The gain is applied only after that message's wait
		// returns.
		PrintSubtitleWithSpeed ("はあ…。\nなんだか怒ってるのがバカらしくなってきたわ…。",0.06666667f);
		//両方が処理を終えるまで待つ
		yield return StartCoroutine(WaitSubtitle(1.870f));
		
		//SE再生
		PlaySE (EventSE.Good);
		//システムメッセージ
		SystemMessage ("味方のパワーゲージが3上昇した！");
		//最後のセリフをプリントアウトしきったら
		yield return StartCoroutine(WaitSubtitle (0.000f));
		
		//パワーゲージ上昇
		AddSpecaPower (0, 3);

		//0.5秒待つ
		yield return StartCoroutine(Wait (0.500f));
		//★フェードアウト
		yield return StartCoroutine(FadeOut());
		
		print ("end EventPlot_0106_01");
		
		// Clean is the final call, after the fade-out finishes.
		Clean ();
	}
}
