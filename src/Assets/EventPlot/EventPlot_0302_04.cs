/*
 * Runs a Daiyousei–Cirno exchange, then grants Daiyousei two buffs. The coroutine fades in and
 * slides both casts from opposite edges to the middle. It then alternates eight subtitle lines,
 * calling MoveToTop before each so the current speaker is drawn in front. Each
 * PrintSubtitleWithSpeed is followed by a yielded WaitSubtitle, so no line starts before the
 * previous line's wait ends.
 */
using UnityEngine;
using System.Collections;

public class EventPlot_0302_04 : EventPlot {
	
	// 博麗霊夢ルートのシナリオ
	protected override IEnumerator PlaySub(){
		print("begin EventPlot_0302_04");
		yield return StartCoroutine(FadeIn());
		EventCast daiyousei = CreateCast(CharType.Daiyousei);
		EventCast cirno = CreateCast(CharType.Cirno);
		
		// 中央左右から登場
		daiyousei.SetPosition(EventCast.Alignment.Outside_Left);
		cirno.SetPosition(EventCast.Alignment.Outside_Right);
		
		daiyousei.MoveTo(EventCast.Alignment.Mid_Left,1);
		cirno.MoveTo(EventCast.Alignment.Mid_Right,1);
		yield return StartCoroutine(Wait(1));
		
		// SubtitleWindowを開く
		yield return StartCoroutine(AutoOpenWindow());
		
		// チルノが手前に
		MoveToTop(cirno);
		// Multi-line speeches keep their \n inside a single subtitle string rather than being
		// split into separate PrintSubtitleWithSpeed calls.
		PrintSubtitleWithSpeed("だ、大ちゃん…。\n裏切ったのね…あたいを…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.77f));
		
		// 大妖精が手前に
		MoveToTop(daiyousei);
		PrintSubtitleWithSpeed("ち、違うのよ、チルノちゃん…！\nこれはあなたのためなの！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.97f));
		
		// チルノが手前に
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("どういうこと…？", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.27f));
		
		// 大妖精が手前に
		MoveToTop(daiyousei);
		PrintSubtitleWithSpeed("え、えっと…。\n…そ、そう、これは試練なのよ、チルノちゃん！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.03f));
		
		// チルノが手前に
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("しれん…？", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(0.17f));
		
		// 大妖精が手前に
		MoveToTop(daiyousei);
		PrintSubtitleWithSpeed("チルノちゃんが、もう一回り大きくなって、幻想郷最強の妖精、いや人間や妖怪の中でも最強になってほしいという、わたしからの試練なの！", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(2.13f));
		
		// チルノが手前に
		MoveToTop(cirno);
		PrintSubtitleWithSpeed("そ、そうだったのか…大ちゃん…。\n疑ってごめんね…。\nあたい…あたい、きっと最強になってみせるよ…（パタリ）。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.9f));
		
		// 大妖精が手前に
		MoveToTop(daiyousei);
		PrintSubtitleWithSpeed("ごめんね、チルノちゃん…。\nわたし…わたし、これ以上やる前から結果が分かりきっている負け戦は、もう…。", 0.06666667f);
		yield return StartCoroutine(WaitSubtitle(1.73f));
		
		// Attack and defense bonuses are announced and applied in turn with the same numeric
		// arguments. Each AddBuff comes after its own message wait, so the second buff's sound
		// plays only once the first message is done.
		PlaySE(EventSE.Good);
		SystemMessage("大妖精の攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle());
		AddBuff(CharType.Daiyousei, BuffEffect.Type.AttackBonus, 100, 25);
		
		PlaySE(EventSE.Good);
		SystemMessage("大妖精の防御力が上昇した！");
		yield return StartCoroutine(WaitSubtitle());
		AddBuff(CharType.Daiyousei, BuffEffect.Type.DefenseBonus, 100, 25);
		
		
		
		
		yield return StartCoroutine(Wait(0.5f));
		yield return StartCoroutine(FadeOut());
		print("end EventPlot_0302_04");
		
		Clean();
	}
	
}
