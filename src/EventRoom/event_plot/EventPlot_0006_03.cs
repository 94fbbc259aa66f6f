/// <summary>
/// Plays a two-line exchange and then adds 5 to a power gauge. After the window opens, each line is
/// shown with its speaker first passed to MoveToTop. The reward is announced and waited on, and
/// AddSpecaPower runs before the closing Wait, FadeOut and Clean.
/// </summary>
public class EventPlot_0006_03 : EventPlot
{
	protected override System.Collections.IEnumerator
		PlaySub()
	{
		print("begin EventPlot_0006_03");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast frandre = CreateCast(CharType.Frandre);
		
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		frandre.SetPosition(EventCast.Alignment.Outside_Right);
		
		reimu.MoveTo(EventCast.Alignment.Mid_Left, 1,
		             iTween.EaseType.easeOutBack);
		frandre.MoveTo(EventCast.Alignment.Mid_Right, 1,
		               iTween.EaseType.easeOutBack);
		
		yield return StartCoroutine(Wait(1));

		yield return StartCoroutine(AutoOpenWindow());

		MoveToTop(reimu);
		PrintSubtitleWithSpeed("おとなしくしてなさい！");
		
		yield return StartCoroutine(WaitSubtitle(0.73f));

		MoveToTop(frandre);
		PrintSubtitleWithSpeed(
			"あはははは！\n" +
			"さすがに強いわね！");
		
		yield return StartCoroutine(WaitSubtitle(1.07f));

		PlaySE(EventSE.Good);
		SystemMessage("パワーゲージが5上昇した！");

		yield return StartCoroutine(WaitSubtitle());
		
		// The 5 here matches the number in the message text, so the two must be changed together.
		AddSpecaPower(0, 5);

		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0006_03");

		Clean();
		
		yield break;
	}
}
