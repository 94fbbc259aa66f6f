/*
 * Scripts a Lilywhite–Rumia scene. The two enter from left and right and alternate three pairs of
 * subtitle lines, with MoveToTop putting each speaker in front. Lilywhite then gets an announced
 * attack buff, and the scene fades out. The coroutine runs strictly in sequence because each wait
 * is yielded through StartCoroutine, and Clean() is the final call.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0302_02 : EventPlot {
	
	// 博麗霊夢ルートのシナリオ
	protected override IEnumerator PlaySub(){
		print("begin EventPlot_0302_02");
		yield return StartCoroutine(FadeIn());
		EventCast lilywhite = CreateCast(CharType.Lilywhite);
		EventCast rumia = CreateCast(CharType.Rumia);
		
		// 中央左右から登場
		lilywhite.SetPosition(EventCast.Alignment.Outside_Left);
		rumia.SetPosition(EventCast.Alignment.Outside_Right);
		
		lilywhite.MoveTo(EventCast.Alignment.Mid_Left,1);
		rumia.MoveTo(EventCast.Alignment.Mid_Right,1);
		yield return StartCoroutine(Wait(1));
		
		// SubtitleWindowを開く
		yield return StartCoroutine(AutoOpenWindow());
		
		// リリーが手前に
		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed("春ですよー！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.2f));
		
		// ルーミアが手前に
		MoveToTop(rumia);
		PrintSubtitleWithSpeed("（いま冬だけどなー…）そーなのかー。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.6f));
		
		// リリーが手前に
		MoveToTop(lilywhite);
		// Lilywhite's line repeats word for word three times. Each repeat is its own
		// print-and-wait pair, so editing one leaves the others unchanged.
		PrintSubtitleWithSpeed("春ですよー！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.2f));
		
		// ルーミアが手前に
		MoveToTop(rumia);
		PrintSubtitleWithSpeed("（なんだこいつ…）そーなのかー。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.53f));
		
		// リリーが手前に
		MoveToTop(lilywhite);
		PrintSubtitleWithSpeed("春ですよー！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.2f));
		
		// ルーミアが手前に
		MoveToTop(rumia);
		PrintSubtitleWithSpeed("そーなのかー！！！！！！！！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.47f));
		
		PlaySE(EventSE.Good);
		SystemMessage("リリーホワイトの攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle());
		// The buff is applied after the announcement's wait, in the same order as the buffs in the
		// other scenes.
		AddBuff(CharType.Lilywhite, BuffEffect.Type.AttackBonus, 70, 30);
		
		
		
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0302_02");
		
		Clean();
	}
	
}
