/*
 * Plays a short scripted scene as a coroutine: fade in, two casts slide in, an exchange of
 * subtitle lines, then fade out and Clean. Each step that must finish before the next is awaited
 * with yield return StartCoroutine. MoveTo tweens are started without waiting and are covered by a
 * following Wait of the same length. Both casts start at Outside_Right, but udonge stays offscreen
 * until its own MoveTo partway through.
 */
using System.Collections;
using UnityEngine;
public class EventPlot_0304_00 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0304_00");
		yield return StartCoroutine(FadeIn());
		EventCast tewi = CreateCast(CharType.Tewi);
		EventCast udonge = CreateCast(CharType.Udonge);
		tewi.SetPosition(EventCast.Alignment.Outside_Right);
		udonge.SetPosition(EventCast.Alignment.Outside_Right);
		// The 1-second tween is not awaited; the Wait(1f) below holds the script until it should
		// have settled. easeOutBack overshoots slightly before landing.
		tewi.MoveTo(EventCast.Alignment.Center, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("くっくっく、かかったウサね！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.469999999f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("特製トラップ、とくと味あうがいいウサ！\n※ここで味方全員弱体だけど、コマンドないのでとりあえず放置しておく", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.8f));
		yield return StartCoroutine(Wait(0.5f));
		udonge.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("ちょ、ちょっと、てゐ！\nなんてことしてるのよ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.8f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("ウサギを侮るからこういう目に遭うウサ！\nさあ、鈴仙もいっしょに戦うウサ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(1.23f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("じょ、冗談じゃないわ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.370000005f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("くくく…もう遅いウサ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.370000005f));
		// Only tewi moves here while udonge stays at Mid_Right, so the Wait(1f) again matches the
		// tween time.
		tewi.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("ほら、どうしたー！？\nわたしたちはこっちウサよー！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.870000005f));
		MoveToTop(udonge);
		PrintSubtitleWithSpeed("やめてー！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.170000002f));
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0304_00");
		Clean();
	}
}
