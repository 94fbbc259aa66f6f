/*
 * Each frame it drops a locked target that is cloaked or has a Hiding buff. When the actor is free
 * to act, it attacks the locked target if that target is within cover range, and otherwise the
 * nearest enemy in range.
 */
using UnityEngine;

public class CharStateAutoAttack : BattleActor.StateBase
{
	private BattleActor actor;
	public  BattleActor lockTarget;
	public  bool        isActive = true;

	public void Initialize(BattleActor actor)
	{
		// 自身以外の CharStateAutoAttack は全て終了にしておく
		foreach (var c in GetComponents<CharStateAutoAttack>())
		{
			if (c != this)
			{
				c.ExitState();
			}
		}

		this.actor = actor;
	}

	private void Update()
	{
		if (!isActive)
		{
			return;
		}

		if (lockTarget != null)
		{
			if (lockTarget.isCloaked)
			{
				lockTarget = null;
			}
			else
			{
				var bes = lockTarget.GetComponents<BuffEffect>();
				foreach (var be in bes)
				{
					if (be.type == BuffEffect.Type.Hiding)
					{
						lockTarget = null;
						break;
					}
				}
			}
		}

		// Any of these conditions blocks attacking this frame, and the lock is kept for a later
		// frame.
		if (actor.isInSkima
		    || actor.isFreezing
		    || battleChar.isAttacking
		    || !battleChar.canAttack
		    || actor.isDashing)
		{
			return;
		}

		if (lockTarget != null && lockTarget.isAlive && actor.isAlive)
		{
			var dir = lockTarget.position1 - actor.position1;
			// Comparing squared distances avoids a square root.
			if (dir.sqrMagnitude < actor.status.coverRangeSqr)
			{
				actor.Attack(lockTarget);
				return;
			}
		}
		else
		{
			lockTarget = null;
		}

		if (actor.nearestEnemyInRange != null)
		{
			actor.Attack(actor.nearestEnemyInRange);
			return;
		}
	}
}
