/*
 * Keeps an enemy beside the target it defends: it follows on start, ends on timeout or either
 * death, and while farther than 2 units (squared distance 4) re-follows after each idle second;
 * once close it tries close-in, melee and reposition steps.
 */
using UnityEngine;

partial class EnemyController
{
	class EnemyStateDefend : AgressiveTacticsBase
	{
		float orderAcceptTimer = 1;
		void Start()
		{
			owner.Follow(target);
		}

		void Update()
		{
			if ((timer -= BattleTime.deltaTime) <= 0
				|| !owner.isAlive
				|| !target.isAlive)
			{
				Destroy(this);
				return;
			}

			if ((owner.position1 - target.position1).sqrMagnitude > 4f)
			{
				if (owner.isIdle && owner.canTakeInput)
				{
					if ((orderAcceptTimer -= BattleTime.deltaTime) <= 0)
					{
						orderAcceptTimer = 1;
						owner.Follow(target);
					}
				}
				return;
			}

			if (TryMoveCloseIfSpecaMode())
			{
				return;
			}

			if (TryToUseMeleeSkill())
			{
				return;
			}

			if (TryRepositionToNearestEnemy(owner, target.position1))
			{
				return;
			}
		}
	}
}
