/*
 * Plays a one-line Yuuka scene and then strengthens the enemy side through six system messages.
 * Each message plays the Good sound effect and waits on WaitSubtitle, and only then applies its
 * change. The changes are one power-gauge increase followed by five Yuuka buffs. Because each
 * change waits for its message, the player sees the announcement before the value changes.
 */
using UnityEngine;
using System.Collections;

// 0305_00
public class EventPlot_0305_00 : EventPlot
{
	protected override IEnumerator PlaySub()
	{
		print("begin EventPlot_0305_00");
		
		yield return StartCoroutine(FadeIn());
		
		EventCast yuuka = CreateCast(CharType.Yuuka);
		
		yuuka.SetPosition(EventCast.Alignment.Outside_Right);
		yuuka.MoveTo(EventCast.Alignment.Center);

		yield return StartCoroutine(Wait(1.0f));
		yield return StartCoroutine(AutoOpenWindow());
		MoveToTop(yuuka);	PrintSubtitleWithSpeed("折ラレタ花ノウラミハラサデオクベキカ…！");
		yield return StartCoroutine(WaitSubtitle(0.67f));

		// The 12 passed to AddSpecaPower matches the number shown in the message text, so change
		// both together.
		PlaySE(EventSE.Good);	SystemMessage("敵のパワーゲージが12増加した！");
		yield return StartCoroutine(WaitSubtitle());		AddSpecaPower(1, 12);
		PlaySE(EventSE.Good);	SystemMessage("風見優香の攻撃力が上昇した！");
		yield return StartCoroutine(WaitSubtitle());		AddBuff(CharType.Yuuka, BuffEffect.Type.AttackBonus, 250.0f);
		PlaySE(EventSE.Good);	SystemMessage("風見優香の防御力が上昇した！");
		yield return StartCoroutine(WaitSubtitle());		AddBuff(CharType.Yuuka, BuffEffect.Type.DefenseBonus, 250.0f);
		PlaySE(EventSE.Good);	SystemMessage("風見優香の知力が上昇した！");
		yield return StartCoroutine(WaitSubtitle());		AddBuff(CharType.Yuuka, BuffEffect.Type.IntellectBonus, 250.0f);
		PlaySE(EventSE.Good);	SystemMessage("風見優香の射程が上昇した！");
		yield return StartCoroutine(WaitSubtitle());		AddBuff(CharType.Yuuka, BuffEffect.Type.RangeBonus, 5.0f);
		PlaySE(EventSE.Good);	SystemMessage("風見優香の移動速度が上昇した！");
		yield return StartCoroutine(WaitSubtitle());		AddBuff(CharType.Yuuka, BuffEffect.Type.SpeedBonus, 5.0f);
		
		yield return StartCoroutine(Wait(0.5f));

		yield return StartCoroutine(FadeOut());

		print("end EventPlot_0305_00");
		
		Clean();
	}
}
