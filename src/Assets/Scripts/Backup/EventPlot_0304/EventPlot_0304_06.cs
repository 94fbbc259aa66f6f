/*
 * Plays a three-cast scene with a long dialogue, then up to two one-time rewards before the
 * fade-out. All three casts start at Outside_Left and slide to Mid_Left, Mid_Right and Right at
 * once, so tewi and udonge cross the stage to reach their spots. The two rewards are checked
 * independently, so a save may get both, one or neither, each with its own sound and message, in
 * the order shown.
 */
using System.Collections;
using UnityEngine;
public class EventPlot_0304_06 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0304_06");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast tewi = CreateCast(CharType.Tewi);
		EventCast udonge = CreateCast(CharType.Udonge);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		tewi.SetPosition(EventCast.Alignment.Outside_Left);
		udonge.SetPosition(EventCast.Alignment.Outside_Left);
		// All three tweens share the 1-second duration that the Wait(1f) below waits out.
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		tewi.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		udonge.MoveTo(EventCast.Alignment.Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("さあ、観念しなさい!", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.330000013f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("こ、降参ウサ～。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.270000011f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("ううう…\nなんでわたしはいつもこんな目に…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.770000041f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("予告通り、ウサギ鍋にしてやるわ！\nと言いたいところだけど、こっちも急ぎの用があるから永琳の居場所を教えたら許してあげるわ。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(2.07000017f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("別に隠していないですよ。\nさっきは言おうとした途端、てゐが…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.07000005f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("覚えてないウサ～♪", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.3f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("もういいから居場所を教えて！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.470000023f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("あ、はい。\nお師匠様は、太陽の花畑へ行きましたよ。幽香さんに会うために。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.23000002f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("幽香に？永琳が？\nあの二人にどんなつながりがあるのよ。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.930000007f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("あれ？\n霊夢さん、ご存知ないんですか？", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.670000017f));
		// Several lines in a row can share one speaker; MoveToTop is still called before each one,
		// as before every subtitle line in these scenes.
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("お師匠様と永琳さんは、結構仲良しなんですよ。\nほら、お師匠様はいろいろな薬を作られるでしょう？", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.60000002f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("その原料となる植物、それこそ薬から毒まで、いろいろなものを栽培されてますから、幽香さんは。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.5f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("今日もそれを分けてもらいに行ったんじゃないんですかね？詳しくは聞いていないですけど…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.42999995f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ふうむ…どうやらほぼ間違いなさそうね…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.670000017f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("え、何がです？", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.230000004f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("こっちの話よ。\n分かったわ、ありがとう。わたし達は、これから幽香のところへ向かうわ。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.42999995f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("は？はあ…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.200000003f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("行くわよ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.170000002f));
		// Guarded by HasOnmyoPartsYAN with the same argument later passed to ObtainOnmyoPartsYAN,
		// so the part is granted and announced only once per save.
		if (!SaveData.HasOnmyoPartsYAN(4))
		{
			PlaySE(EventPlot.EventSE.Unlock);
			SystemMessage("陰陽玉_陽　玄武「玄帝」が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle(0f));
			SaveData.ObtainOnmyoPartsYAN(4);
		}
		// Checked after the part block, whether or not that block fired. The arguments 3 and 5 are
		// each one less than the numbers in the message, and the same pair is passed to
		// UnlockScenario.
		if (!SaveData.IsScenarioUnlocked(3, 5))
		{
			PlaySE(EventPlot.EventSE.Unlock);
			SystemMessage("Chapter4-6がアンロックされました。");
			yield return StartCoroutine(WaitSubtitle(0f));
			SaveData.UnlockScenario(3, 5);
		}
		// Reached on every path, so a replay with both rewards already saved goes straight from
		// the last line to the fade-out.
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0304_06");
		Clean();
	}
}
