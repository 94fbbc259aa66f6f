/*
 * Runs an enemy attack tactic each frame: it removes itself on timeout, death or a cloaked target,
 * else tries follow, close-in and melee steps in turn.
 */
using UnityEngine;

partial class EnemyController
{
	class EnemyStateAttack : AgressiveTacticsBase
	{
		float orderAcceptTimer = 1;
		void Update()
		{
			if ((timer -= BattleTime.deltaTime) <= 0
				|| !owner.isAlive
				|| !target.isAlive
				|| target.isCloaked)
			{
				Destroy(this);
				return;
			}

			if (owner.canTakeInput
				&& owner.GetComponent<CharStateFollow>() == null)
			{
				// Throttles follow orders to one per second of input-ready, non-following time.
				if ((orderAcceptTimer -= BattleTime.deltaTime) <= 0)
				{
					orderAcceptTimer = 1;
					owner.Follow(target);
					return;
				}
			}

			if (TryMoveCloseIfSpecaMode())
			{
				return;
			}

			if (TryToUseMeleeSkill())
			{
				return;
			}
		}
	}
}
