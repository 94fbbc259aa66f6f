/*
 * Attack state that starts the attack animation, whose returned duration becomes a countdown, and
 * adds a FaceTargetWithPrediction so the actor turns toward the target. With doDamage it schedules
 * delayed damage on the target unless a barrier intercepts the shot. If the attacker has a
 * SkillScatteringBullet, it adds a second hit and spread hits on the target's allies near the line
 * of fire. Update counts down in battle time, then stops the turret and exits.
 */
using UnityEngine;

public class CharStateAttack : BattleActor.AttackState
{
	private const float DAMAGE_DELAY  = 0.5f;
	private const float SCATTER_DELAY = 0.6f;

	private BattleActor              actor;
	private BattleActor              target;
	private float                    timer;
	private FaceTargetWithPrediction targetChaser;

	public void Initialize(BattleActor target, bool doDamage)
	{
		// 自身以外の CharStateAttack は全て終了にしておく
		foreach (var c in GetComponents<CharStateAttack>())
		{
			if (c != this)
			{
				c.ExitState();
			}
		}

		actor = battleChar.actor;
		this.target = target;

		battleChar.isAttacking = true;
		timer = battleChar.Attack();

		targetChaser = gameObject.AddComponent<FaceTargetWithPrediction>();
		targetChaser.Initialize(target, timer, battleChar.RotateTo);

		// ダメージのコルーチンを始める
		if (doDamage)
		{
			var direction  = target.position1 - actor.position1;
			var distance   = direction.magnitude;
			// At zero distance the leader's forward direction is used instead, and this cast
			// requires the actor to be a PartyBehaviour.
			var normalized = (distance > 0.0f ? (direction / distance) : ((PartyBehaviour)actor).leader.transform.forward);

			if (BattleActor.CheckAndDamageToBarrier(actor.position1, normalized, distance, actor))
			{
				return;
			}

			// The delay grows with distance: at 10 units the hit lands after 0.5 + 0.5 = 1.0 s.
			target.DelayedDamage(actor, 0.0f, true, DAMAGE_DELAY + distance * 0.05f);

			var comp = actor.GetComponent<SkillScatteringBullet>();
			if (comp && target is PartyBehaviour)
			{
				comp.Fire();
				var damage = comp.damage;
				target.DelayedDamage(actor, damage, true, SCATTER_DELAY + distance * 0.05f);

				foreach (var ally in target.otherAllyParty)
				{
					if (!ally.isAlive || (!comp.isEx && ally.isMoving))
					{
						continue;
					}

					var dir = ally.position1 - actor.position1;

					var dis = dir.magnitude;
					if (dis > actor.status.coverRange)
					{
						continue;
					}

					if (dis > 0.0f)
					{
						// A dot product above 0.9 keeps allies within about 25.8 degrees of the
						// firing direction.
						if (Vector3.Dot(normalized, dir / dis) > 0.9f)
						{
							ally.DelayedDamage(actor, damage, true, SCATTER_DELAY + dis * 0.05f);
						}
					}
					else
					{
						ally.DelayedDamage(actor, damage, true, 0.0f);
					}
				}
			}
		}
	}

	public override void ExitState()
	{
		battleChar.isAttacking = false;
		if (!actor.isFreezing)
		{
			battleChar.Idle();
		}

		if (targetChaser)
		{
			Destroy(targetChaser);
		}

		base.ExitState();
	}

	private void Update()
	{
		if (BattleTime.deltaTime == 0.0f)
		{
			return;
		}

		if (!target.isAlive)
		{
			ExitState();
		}

		if (timer > 0.0f)
		{
			timer -= BattleTime.deltaTime;
		}
		else
		{
			battleChar.StopTurret();
			ExitState();
		}
	}
}
