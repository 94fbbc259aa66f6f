/*
 * Plays a scripted cutscene as a coroutine. It fades in, creates four characters off screen and
 * slides them into place together. It then plays a fixed sequence of dialogue lines, each raising
 * its speaker to the top, printing a subtitle and waiting. After the dialogue it grants any
 * rewards not yet recorded in SaveData, fades out and calls Clean.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventPlot_0305_07 : EventPlot
{
	public EventPlot_0305_07()
	{
	}
	
	/// <summary>
	/// Runs strictly in sequence, because each yield return StartCoroutine suspends this method
	/// until the nested coroutine finishes.
	/// </summary>
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0305_07");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast ayaya = CreateCast(CharType.Ayaya);
		EventCast yuuka = CreateCast(CharType.Yuuka);
		EventCast medicine = CreateCast(CharType.Medicine);
		// Every cast starts beyond a screen edge so that the MoveTo calls below visibly slide it
		// in.
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		ayaya.SetPosition(EventCast.Alignment.Outside_Left);
		yuuka.SetPosition(EventCast.Alignment.Outside_Right);
		medicine.SetPosition(EventCast.Alignment.Outside_Left);
		// These MoveTo calls are not yielded, so all four tweens run at the same time. The
		// following Wait(1.0f) matches their 1.0-second duration, so the window opens only after
		// everyone has arrived.
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1.0f, iTween.EaseType.easeOutBack);
		ayaya.MoveTo(EventCast.Alignment.Left, 1.0f, iTween.EaseType.easeOutBack);
		yuuka.MoveTo(EventCast.Alignment.Mid_Right, 1.0f, iTween.EaseType.easeOutBack);
		medicine.MoveTo(EventCast.Alignment.Right, 1.0f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		
		// 霊夢「やっと止まったわね…。」
		MoveToTop(reimu);
		// Every line uses the same speed argument, 2.0f/30.0f (about 0.067).
		PrintSubtitleWithSpeed("やっと止まったわね…。", 2.0f/30.0f);
		// The WaitSubtitle argument grows with the length of the line: 0.07 for the shortest lines
		// and 1.0 for the longest, two-line ones.
		yield return StartCoroutine(WaitSubtitle(0.37f));
		
		// ？「ウウウ…。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("ウウウ…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.17f));
		
		// ？「…。」
		MoveToTop(medicine);
		PrintSubtitleWithSpeed("…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.07f));
		
		// メディ「幽香…しっかりして…。」
		MoveToTop(medicine);
		PrintSubtitleWithSpeed("幽香…しっかりして…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.37f));
		
		// 幽香「…。\nあら、メディスン…。\n私は一体なにを…。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("…。\nあら、メディスン…。\n私は一体なにを…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.83f));
		
		// メディ「…。」
		MoveToTop(medicine);
		PrintSubtitleWithSpeed("…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.07f));
		
		// 幽香「…そう。\nごめんなさい、ちょっと取り乱してしまったようね。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("…そう。\nごめんなさい、ちょっと取り乱してしまったようね。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.0f));
		
		// 文「ちょっとってレベル越えてますよ、コレ…。」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("ちょっとってレベル越えてますよ、コレ…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.67f));
		
		// 霊夢「シッ！\n元はといえばあんたのせいでしょ！」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("シッ！\n元はといえばあんたのせいでしょ！", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.7f));
		
		// 文「め、面目ない…。」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("め、面目ない…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.27f));
		
		// 幽香「迷惑かけた代わりに、閻魔の依頼とやらを手伝ってあげるわ。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("迷惑かけた代わりに、閻魔の依頼とやらを手伝ってあげるわ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.93f));
		
		// メディ「ワタシもいく…。」
		MoveToTop(medicine);
		PrintSubtitleWithSpeed("ワタシもいく…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.27f));
		
		// 霊夢「そ、そう…。\nまあ戦力が増えるならいい…ことにしておくわ。」
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("そ、そう…。\nまあ戦力が増えるならいい…ことにしておくわ。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(1.0f));
		
		// 幽香「ふふふ、よろしくね…。」
		MoveToTop(yuuka);
		PrintSubtitleWithSpeed("ふふふ、よろしくね…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.37f));
		
		// メディ「…。」
		MoveToTop(medicine);
		PrintSubtitleWithSpeed("…。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.07f));
		
		// 文「（な、なんか怖いなあ…）。」
		MoveToTop(ayaya);
		PrintSubtitleWithSpeed("（な、なんか怖いなあ…）。", 2.0f/30.0f);
		yield return StartCoroutine(WaitSubtitle(0.43f));
		
		// Each reward block first checks SaveData, so replaying the event skips rewards that were
		// already granted. Each block plays the sound and shows the message before recording the
		// reward.
		if(!SaveData.HasOnmyoPartsYAN(2))
		{
			// 陰陽玉使用可能
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陽　朱雀「炎帝」が使用可能になりました。");
			// Passes zero to WaitSubtitle after a SystemMessage, unlike the timed waits used for
			// dialogue.
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.ObtainOnmyoPartsYAN(2);
		}
		
		if(!SaveData.IsCharUnlocked(CharType.Yuuka, 0))
		{
			// キャラ解禁・風見幽香
			PlaySE(EventSE.Unlock);
			SystemMessage("風見幽香が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockChar(CharType.Yuuka, 0);
		}
		
		if(!SaveData.IsCharUnlocked(CharType.Medicine, 0))
		{
			// キャラ解禁・メディ
			PlaySE(EventSE.Unlock);
			SystemMessage("メディスンが使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockChar(CharType.Medicine, 0);
		}
		
		// The message text presents the scenario index pair (3, 6) to the player as Chapter4-7.
		if(!SaveData.IsScenarioUnlocked(3, 6))
		{
			// 次のルートへ行くシナリオ解禁
			PlaySE(EventSE.Unlock);
			SystemMessage("Chapter4-7がアンロックされました。");
			yield return StartCoroutine(WaitSubtitle(0.0f));
			SaveData.UnlockScenario(3, 6);
		}
		
		yield return StartCoroutine(Wait(0.5f));
		// Fades out and prints the end marker before Clean, which is the final step.
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0305_07");
		Clean();
	}
}
