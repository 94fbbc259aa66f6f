/*
 * Plays a five-character scene where casts enter and leave on cue between alternating subtitle
 * lines. Each entrance or exit is an un-yielded MoveTo followed by a 1.0 s Wait. After the
 * dialogue, it checks SaveData for two characters and one scenario. Each one not yet unlocked gets
 * the unlock sound, a system message and a wait, and then the unlock is recorded. The scene ends
 * with FadeOut and Clean.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0002_02 : EventPlot
{
	public EventPlot_0002_02 ()
	{
	}

	protected override IEnumerator	PlaySub () {
		print ("begin EventPlot_0002_02");
		
		// フェードイン
		yield return StartCoroutine (FadeIn ());
		
		// キャストを出す
		EventCast	reimu = CreateCast (CharType.Reimu);
		EventCast	marisa = CreateCast (CharType.Marisa);
		EventCast	cirno = CreateCast (CharType.Cirno);
		EventCast	meirin = CreateCast (CharType.Meirin);
		// Five casts are created at once. cirno and rumia are parked off-screen and enter only at
		// their own later MoveTo calls.
		EventCast	rumia = CreateCast (CharType.Rumia);
		
		// 場所を決めて
		reimu.SetPosition (EventCast.Alignment.Outside_Left);
		marisa.SetPosition (EventCast.Alignment.Outside_Left);
		cirno.SetPosition (EventCast.Alignment.Outside_Left);
		meirin.SetPosition (EventCast.Alignment.Outside_Right);
		rumia.SetPosition (EventCast.Alignment.Outside_Right);
		// 移動させる
		reimu.MoveTo (EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		marisa.MoveTo (EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		// cirno is positioned but not moved here, so it stays at Outside_Left until it enters at
		// Center.
		meirin.MoveTo (EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		// 出揃うまでちょっと待つ
		yield return StartCoroutine (Wait (1.0f));
		
		// ウィンドウ表示
		yield return StartCoroutine (AutoOpenWindow (0.5f));
		
		// 台詞いれて喋る
		MoveToTop (meirin);
		PrintSubtitleWithSpeed ("ま、参りました～。", 1.0f / 15);
		// 9 / 15f is 0.6 s.
		yield return StartCoroutine (WaitSubtitle (9 / 15f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("まったく。\n最初から素直に通せばいいのに…。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.47f));
		MoveToTop (meirin);
		PrintSubtitleWithSpeed ("門番の名にかけて、そういうわけにはまいりません！", 1.0f /  15);
		yield return StartCoroutine (WaitSubtitle (24 / 15f));
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("殊勝な心がけだな。\nこう、毎度毎度突破されてりゃ世話ないが。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (30 / 15f));
		
		MoveToTop (meirin);
		PrintSubtitleWithSpeed ("ひどい…。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (0.33f));
		
		// cirno slides to Center and returns to Outside_Left two lines later. Each move gets its
		// own 1.0 s Wait.
		cirno.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine (Wait (1.0f));
		
		MoveToTop (cirno);
		PrintSubtitleWithSpeed ("最強のあたいにかかれば、お茶の子さいさいよ！", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.47f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("はいはい、わかったからちょっと引っ込んでてね。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.53f));
		
		cirno.MoveTo (EventCast.Alignment.Outside_Left, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine (Wait (1.0f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("それじゃまず、パチュリーのとこにでも顔を出しましょうか。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.87f));
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("おう、そうしようぜ！", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (0.67f));
		
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("でもその前に…ルーミア、いるんでしょ？出てらっしゃい。", 1.0f / 15);
		// 27/15f is 1.8 s.
		yield return StartCoroutine (WaitSubtitle (27/15f));
		
		rumia.MoveTo (EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine (Wait (1.0f));
		MoveToTop (rumia);
		PrintSubtitleWithSpeed ("く…なぜわかったのだ…？", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (12/15f));
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("そりゃあ、まっ昼間から黒い玉がふわふわ浮かんでりゃあなあ…。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (30/15f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("はいはい、それじゃ美鈴もルーミアも一緒に図書館へいくわよ。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.93f));
		
		MoveToTop (meirin);
		PrintSubtitleWithSpeed ("え、え〜？\nなんで私まで…？", 1.0f /  15);
		yield return StartCoroutine (WaitSubtitle (0.93f));
		MoveToTop (rumia);
		PrintSubtitleWithSpeed ("そうだ！\nわたしはお前たちに復讐をだな…。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (21/15f));
		MoveToTop (reimu);
		PrintSubtitleWithSpeed ("そういうのはいいから。\nはい、とっとと歩く！", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.47f));
		MoveToTop (meirin);
		PrintSubtitleWithSpeed ("ちょ、ちょっと話を聞いてくだ…", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (15 / 15f));
		
		// Three casts slide off to the right while marisa takes Center. All four moves run at once
		// and share the following Wait.
		reimu.MoveTo (EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
		meirin.MoveTo (EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
		rumia.MoveTo (EventCast.Alignment.Outside_Right, 1.0f, iTween.EaseType.easeOutBack);
		marisa.MoveTo (EventCast.Alignment.Center, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine (Wait (1.0f));
		MoveToTop (marisa);
		PrintSubtitleWithSpeed ("あいつ…私とは違った強引さがあるよな…。", 1.0f / 15);
		yield return StartCoroutine (WaitSubtitle (1.33f));
		
		// 余韻
		yield return StartCoroutine (Wait (0.5f));

		// アンロック処理
		if (!SaveData.IsCharUnlocked (CharType.Rumia, 0))
		{
			// This runs only while the character is still locked, so replaying the scene skips the
			// sound and message. UnlockChar is called only after the zero-length WaitSubtitle
			// returns.
			PlaySE (EventSE.Unlock);
			SystemMessage ("ルーミアが使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0f));
			SaveData.UnlockChar (CharType.Rumia, 0);
		}
		
		// The three unlock checks are independent, so any one that is already unlocked is skipped
		// on its own.
		if (!SaveData.IsCharUnlocked (CharType.Meirin, 0))
		{
			PlaySE (EventSE.Unlock);
			SystemMessage ("紅美鈴が使用可能になりました。");
			yield return StartCoroutine (WaitSubtitle (0f));
			SaveData.UnlockChar (CharType.Meirin, 0);
		}
		
		// The arguments 0 and 3 and the message text naming Chapter1-4 are written separately, so
		// editing one does not change the other.
		if (!SaveData.IsScenarioUnlocked (0, 3))
		{
			PlaySE (EventSE.Unlock);
			SystemMessage ("Chapter1-4がアンロックされました。");
			yield return StartCoroutine (WaitSubtitle (0f));
			SaveData.UnlockScenario (0, 3);
		}
		
		// フェードとか
		yield return StartCoroutine (FadeOut ());
		
		print ("end EventPlot_0002_02");
		// Clean comes after the unlocks and the fade have both completed.
		Clean ();
	}
}
