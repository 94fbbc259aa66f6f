/*
 * Escape hole trap. SetupImpl plays the entry effect and gives the caster Hiding, DontAttack,
 * DontChangeLeader and a SpeedBonus of 2, each with a duration of 0. UpdateImpl dies once any of
 * those buffs is gone, or when the caster comes within 1 unit of the hole. DieCoroutine dismisses
 * the remaining buffs, and if the caster is alive it plays the exit and heal effects, deals -200
 * damage to the caster and stops it. It then waits one frame before DieImpl.
 */
using System.Collections;
using UnityEngine;

public class EscapeHoleBehaviour : TrapObjectBehaviour
{
	public GameObject enterFx;
	public GameObject exitFx;

	private BuffEffect[] buffs;

	protected override void SetupImpl(PartyBehaviour caster, float time)
	{
		// 入った時Fx
		Instantiate(enterFx, caster.position1, Quaternion.identity);
		SoundManager.PlaySEIfExists(enterFx.audio.clip);

		buffs = new BuffEffect[]
		{
			caster.AddBuff(BuffEffect.Type.Hiding,           0.0f, 0.0f, caster, BuffEffect.CasterType.Ally),
			caster.AddBuff(BuffEffect.Type.DontAttack,       0.0f, 0.0f, caster, BuffEffect.CasterType.Ally),
			caster.AddBuff(BuffEffect.Type.DontChangeLeader, 0.0f, 0.0f, caster, BuffEffect.CasterType.Ally),
			caster.AddBuff(BuffEffect.Type.SpeedBonus,       2.0f, 0.0f, caster, BuffEffect.CasterType.Ally),
		};
	}

	protected override void UpdateImpl()
	{
		if (buffs == null)
		{
			return;
		}

		foreach (var b in buffs)
		{
			// A null entry means that buff has been removed, which ends the hole.
			if (b == null)
			{
				Die();
				return;
			}
		}

		if ((caster.position1 - transform.position).sqrMagnitude < 1.0f)
		{
			Die();
		}
	}

	protected override IEnumerator DieCoroutine()
	{
		foreach (var b in buffs)
		{
			if (b != null)
			{
				b.Dismiss();
			}
		}

		if (caster.isAlive)
		{
			// 出時Fx
			Instantiate(exitFx, caster.position1, Quaternion.identity);
			SoundManager.PlaySEIfExists(exitFx.audio.clip);

			// 出口Fx
			var healFx = (GameObject)Resources.Load("Speca/Heal Speca Fx");

			// 出口Fx表示
			Instantiate(healFx, caster.position1, Quaternion.identity);

			// 出口Fx音
			SoundManager.PlaySEIfExists(healFx.audio.clip);

			caster.DoDamage(caster, -200.0f, true);
			caster.Stop();
		}

		yield return null;
		DieImpl();
	}
}
