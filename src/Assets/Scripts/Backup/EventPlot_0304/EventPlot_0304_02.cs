/*
 * Plays a two-cast dialogue, then grants a one-time reward recorded in SaveData. The reward block
 * is guarded by IsCharUnlocked, so on a replay the sound, message and unlock are all skipped and
 * the scene goes straight to the fade-out. The casts enter from opposite edges together, and the
 * script waits once for both.
 */
using System.Collections;
using UnityEngine;
public class EventPlot_0304_02 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0304_02");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast tewi = CreateCast(CharType.Tewi);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		tewi.SetPosition(EventCast.Alignment.Outside_Right);
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		tewi.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("さあ、覚悟は決まってるわよね…？", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.530000031f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("ぼ、暴力反対ウサ！\n動物をいじめるのはよくないウサ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.899999976f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("いまさらどの口が言うのかしらねえ…。", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.6f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("見逃してくれたら、なんでもするウサよ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.630000021f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("え、ホント？\n…なんて引っかかると思ったかー！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.8f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("ギャー！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.13f));
		// The check and the write use the same arguments, CharType.Reimu with 0. The write comes
		// only after WaitSubtitle(0f) returns, so the message is shown before the unlock is saved.
		if (!SaveData.IsCharUnlocked(CharType.Reimu, 0))
		{
			PlaySE(EventPlot.EventSE.Good);
			SystemMessage("博麗霊夢の攻撃力が上昇した！");
			yield return StartCoroutine(WaitSubtitle(0f));
			SaveData.UnlockChar(CharType.Reimu, 0);
		}
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0304_02");
		Clean();
	}
}
