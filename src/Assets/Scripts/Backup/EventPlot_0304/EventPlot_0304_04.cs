/*
 * Plays a mokou and udonge conversation and, once per save, unlocks a character variant. Nothing
 * else is rewarded: no buff or gauge change is applied, and on replays the whole guarded block is
 * skipped. Each line is printed with the same speed argument. Each following WaitSubtitle uses its
 * own pause, from about 0.53f up to 2.13f for the longest line.
 */
using System.Collections;
using UnityEngine;
public class EventPlot_0304_04 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0304_04");
		yield return StartCoroutine(FadeIn());
		EventCast mokou = CreateCast(CharType.Mokou);
		EventCast udonge = CreateCast(CharType.Udonge);
		mokou.SetPosition(EventCast.Alignment.Outside_Left);
		udonge.SetPosition(EventCast.Alignment.Outside_Right);
		// Both tweens take 1 second and run in parallel; the Wait(1f) below keeps AutoOpenWindow
		// from starting before they land.
		mokou.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		udonge.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("な、なんでわたしがこんな目に…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.530000031f));
		MoveToTop(mokou);
		PrintSubtitleWithSpeed("お前も災難だなあ…。\n何もしない主人に厳しい師匠に言うことを聞かない部下に…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.32999992f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("はい…。\nさらに言えば、月にいたころもいろいろつらい目に遭ってばかりで…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.26999998f));
		MoveToTop(mokou);
		PrintSubtitleWithSpeed("ああ、それでこっちへ逃げ出してきたんだっけな…。\n同情するよ、ホント。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.2f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("…永遠の生を持たれるあなたも、わたしと同じように、いえ、わたし以上の苦労をされてきたんですよね。お話はうかがっています。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(2f));
		MoveToTop(mokou);
		PrintSubtitleWithSpeed("ははっ。もう昔のこと過ぎて忘れちまったよ。\n人生なんて、なるようにしかならないから、どうでもいいことはいちいち気にしないのさ。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(2.13f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("…そうですね。\nわたしも頑張って生きていこうと思います！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.970000029f));
		// Same check-then-write pattern as the other unlocks, with the save write placed after the
		// message wait.
		if (!SaveData.IsCharUnlocked(CharType.Mokou, 1))
		{
			PlaySE(EventPlot.EventSE.Unlock);
			SystemMessage("藤原妹紅★が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0f));
			SaveData.UnlockChar(CharType.Mokou, 1);
		}
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0304_04");
		Clean();
	}
}
