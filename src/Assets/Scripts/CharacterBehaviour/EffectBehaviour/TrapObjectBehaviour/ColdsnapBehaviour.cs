/*
 * Timed slowing field. SetupImpl fixes the expiry time and captures the PartyBehaviour objects
 * once. Every INTERVAL of battle time, UpdateImpl gives each living party within fieldRange a
 * SpeedBonus of speedBonus that lasts one interval. On expiry it dies, and DieCoroutine stops the
 * child particle systems and waits until none is alive before calling DieImpl.
 */
using System.Linq;
using UnityEngine;

public class ColdsnapBehaviour : TrapObjectBehaviour
{
	private const float INTERVAL = 1.0f;

	public float fieldRange = 9.0f;
	public float speedBonus = -2.0f;
	private float lifetime;
	private float nextUpdateTime;
	private float sqrRange;

	private PartyBehaviour[] allParties;

	protected override void SetupImpl(PartyBehaviour caster, float time)
	{
		lifetime      = BattleTime.time + time;
		sqrRange      = fieldRange * fieldRange;
		allParties    = (FindObjectsOfType(typeof(PartyBehaviour)) as PartyBehaviour[]);
	}

	protected override void UpdateImpl()
	{
		if (BattleTime.time >= lifetime)
		{
			Die();
		}
		else
		{
			if (this.allParties == null || BattleTime.time < nextUpdateTime)
			{
				return;
			}

			nextUpdateTime = BattleTime.time + INTERVAL;

			var pos = transform.position;
			// The comparison uses squared distances: with fieldRange 9, parties closer than 81
			// squared units are affected.
			var targets = allParties.Where(e => e.isAlive && (e.position1 - pos).sqrMagnitude < sqrRange);
			foreach (var t in targets)
			{
				t.AddBuffRP(BuffEffect.Type.SpeedBonus, speedBonus, INTERVAL, null, BuffEffect.CasterType.Enemy);
			}
		}
	}

	protected override System.Collections.IEnumerator DieCoroutine()
	{
		var particles = GetComponentsInChildren<ParticleSystem>();
		foreach (var p in particles)
		{
			p.Stop();
		}

		for (;;)
		{
			bool isAlive = false;
			foreach (var p in particles)
			{
				isAlive |= p.IsAlive();
			}

			if (isAlive)
			{
				yield return null;
			}
			else
			{
				break;
			}
		}
		DieImpl();
	}
}
