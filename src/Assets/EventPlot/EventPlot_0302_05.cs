/*
 * Plays a five-character scene, then hands out two one-time rewards. Reimu and four others all
 * start off the left edge and fan out together to the Center, Mid_Left, Left, Mid_Right and Right
 * slots within one Wait(1). After a round of lines, the four others leave within another Wait(1),
 * two to each side, and Reimu speaks alone. The rewards are checked and granted after the
 * dialogue, and only then does the scene wait, fade out and call Clean().
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0302_05 : EventPlot {
	
	// 博麗霊夢ルートのシナリオ
	protected override IEnumerator PlaySub(){
		print("begin EventPlot_0302_05");
		yield return StartCoroutine(FadeIn());
		EventCast reimu = CreateCast(CharType.Reimu);
		EventCast cirno = CreateCast(CharType.Cirno);
		EventCast rumia = CreateCast(CharType.Rumia);
		EventCast wriggle = CreateCast(CharType.Wriggle);
		EventCast mystia = CreateCast(CharType.Mystia);
		
		//全員左から登場
		reimu.SetPosition(EventCast.Alignment.Outside_Left);
		cirno.SetPosition(EventCast.Alignment.Outside_Left);
		rumia.SetPosition(EventCast.Alignment.Outside_Left);
		wriggle.SetPosition(EventCast.Alignment.Outside_Left);
		mystia.SetPosition(EventCast.Alignment.Outside_Left);
		
		// The five MoveTo calls are not yielded, so all casts move at once, each toward a
		// different alignment slot.
		reimu.MoveTo(EventCast.Alignment.Center,1);
		cirno.MoveTo(EventCast.Alignment.Mid_Left,1);
		rumia.MoveTo(EventCast.Alignment.Left,1);
		wriggle.MoveTo(EventCast.Alignment.Mid_Right,1);
		mystia.MoveTo(EventCast.Alignment.Right,1);
		yield return StartCoroutine(Wait(1));
		
		// SubtitleWindowを開く
		yield return StartCoroutine(AutoOpenWindow());
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("どうだ、まいったかー！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.37f));
		
		MoveToTop(rumia);
		PrintSubtitleWithSpeed("うわー。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.13f));
		
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("また負けた！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.2f));
		
		MoveToTop(wriggle);
		PrintSubtitleWithSpeed("いたたたた…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.23f));
		
		MoveToTop(mystia);
		PrintSubtitleWithSpeed("ひどい…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.17f));
		
		MoveToTop(rumia);
		PrintSubtitleWithSpeed("もう、こうなったら…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.37f));
		
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("先生にいいつけてやる！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.37f));
		
		//全員左右へ退場
		cirno.MoveTo(EventCast.Alignment.Outside_Left,1);
		// Cirno and Rumia exit left while Wriggle and Mystia exit right, matching the sides they
		// stand on. The single Wait(1) covers all four exits before Reimu speaks.
		rumia.MoveTo(EventCast.Alignment.Outside_Left,1);
		
		wriggle.MoveTo(EventCast.Alignment.Outside_Right,1);
		mystia.MoveTo(EventCast.Alignment.Outside_Right,1);
		yield return StartCoroutine(Wait(1));
		
		//ボスだけになる。霊夢が手前に
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.07f));
		
		// MoveToTop is called again for Reimu even though she is already in front from the
		// previous line. The scene repeats the call for every line rather than tracking who is on
		// top.
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("こっちは被害者で、返り討ちにしただけだっていうのに…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.9f));
		
		MoveToTop(reimu);
		PrintSubtitleWithSpeed("一体何なのよー！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.27f));
		
		// Two independent guards are used: the onmyo part and the scenario unlock are each
		// checked, announced and saved separately. If one is already owned on a replay, the other
		// is still granted.
		if(!SaveData.HasOnmyoPartsYAN(8)){
			PlaySE(EventSE.Unlock);
			SystemMessage("陰陽玉_陽　大裳「四時」が使用可能になりました。");
			yield return StartCoroutine(WaitSubtitle());
			SaveData.ObtainOnmyoPartsYAN(8);
		}
		
		if(!SaveData.IsScenarioUnlocked(3,3)){
			PlaySE(EventSE.Unlock);
			SystemMessage("Chapter4-4がアンロックされました。");
			yield return StartCoroutine(WaitSubtitle());
			SaveData.UnlockScenario(3,3);
		}

		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0302_05");
		
		Clean();
	}
	
}
