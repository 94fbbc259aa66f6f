/*
 * Plays a two-cast scene that ends by granting power gauge to the party. Unlike the save-gated
 * rewards in the neighbouring scenes, this grant has no check, so it is applied every time the
 * event plays.
 */
using System.Collections;
using UnityEngine;
public class EventPlot_0304_01 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0304_01");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast tewi = CreateCast(CharType.Tewi);
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		tewi.SetPosition(EventCast.Alignment.Outside_Right);
		// Both casts slide in at once and share the single Wait(1f) that follows.
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1f, iTween.EaseType.easeOutBack);
		tewi.MoveTo(EventCast.Alignment.Mid_Right, 1f, iTween.EaseType.easeOutBack);
		yield return StartCoroutine(Wait(1f));
		yield return StartCoroutine(AutoOpenWindow(0.5f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("てゐ…どうなるかわかってるでしょうね…？", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.670000017f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("し、知らないウサ！\nそもそもそっちが悪いウサ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.8f));
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("ウサギ鍋にしてやるから覚悟しなさい！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.6f));
		MoveToTop(tewi);
		PrintSubtitleWithSpeed("お、お断りウサ！", 0.0666666701f);
		yield return StartCoroutine(WaitSubtitle(0.270000011f));
		PlaySE(EventPlot.EventSE.Good);
		SystemMessage("味方のパワーゲージが3増加した！");
		yield return StartCoroutine(WaitSubtitle(0f));
		// Applied only after the announcing message has been waited on; the 3f matches the amount
		// stated in that message.
		AddSpecaPower(0, 3f);
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0304_01");
		Clean();
	}
}
