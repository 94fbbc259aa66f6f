/*
 * Plays a dialogue between Alice and Medicine, then announces and grants Alice an intellect buff.
 * Medicine's two replies are bare ellipses paired with the smallest wait, 0.07f. Alice's longest
 * two-line remark gets 2.13f.
 */
using UnityEngine;
using System.Collections;

// 0305_03
public class EventPlot_0305_03 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0305_03");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast alice = CreateCast(CharType.Alice);
		EventCast medicine = CreateCast(CharType.Medicine);
		
		alice.SetPosition(EventCast.Alignment.Outside_Left);
		medicine.SetPosition(EventCast.Alignment.Outside_Right);
	
		alice.MoveTo(EventCast.Alignment.Mid_Left);
		medicine.MoveTo(EventCast.Alignment.Mid_Right);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow());
		MoveToTop(alice);	PrintSubtitleWithSpeed("あら、こんにちは。");
		yield return StartCoroutine(WaitSubtitle(0.3f));
		MoveToTop(medicine);	PrintSubtitleWithSpeed("…。");
		yield return StartCoroutine(WaitSubtitle(0.07f));
		MoveToTop(alice);	PrintSubtitleWithSpeed("う～ん…自立してる人形、といえばそうなんだけど、あなた、実質的には付喪神よね。\nそれって自立人形にカウントしていいのかしら…。");
		yield return StartCoroutine(WaitSubtitle(2.13f));
		MoveToTop(medicine);	PrintSubtitleWithSpeed("…。");
		yield return StartCoroutine(WaitSubtitle(0.07f));
		MoveToTop(alice);	PrintSubtitleWithSpeed("ま、いいわ。\n研究対象としては貴重ではあるし。今後ともよろしくね、メディ。");
		yield return StartCoroutine(WaitSubtitle(1.27f));

		PlaySE(EventSE.Good);	SystemMessage("アリスの知力が上昇した！");
		// No amount argument is passed here, so the value used is decided inside AddBuff or its
		// defaults, not in this scene. The buff lands only after the message wait ends.
		yield return StartCoroutine(WaitSubtitle());		AddBuff(CharType.Alice, BuffEffect.Type.IntellectBonus);
		
		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0305_03");
		
		Clean();
	}
}
