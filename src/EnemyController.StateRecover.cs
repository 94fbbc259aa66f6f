/*
 * Sends an enemy back to the nearest live allied outpost until it is dead, at full health or out
 * of time. The outpost is chosen on start and again whenever it falls; beyond 3 units the owner
 * follows it, and within that it tries the reposition step around it.
 */
using System.Linq;
using UnityEngine;

partial class EnemyController
{
	class EnemyStateRecover : PassiveTacticsBase
	{
		OutpostBehaviour recoverPoint;
		float orderAcceptTimer = 1;
		void ReselectRecoverPoint()
		{
			// LINQ First throws when no allied outpost is alive, so this needs at least one.
			recoverPoint = controller.allyOutposts
				.Where(o => o.isAlive)
				.OrderBy(o => (o.position1 - owner.position1).sqrMagnitude)
				.First();
			MoveToRecoverPoint();
		}

		void MoveToRecoverPoint()
		{
			if (owner.canTakeInput)
			{
				if ((owner.position1 - recoverPoint.position1).sqrMagnitude > 3f * 3f)
				{
					if ((orderAcceptTimer -= BattleTime.deltaTime) <= 0)
					{
						owner.Follow(recoverPoint);
					}
				}
			}
		}

		void Start()
		{
			ReselectRecoverPoint();
		}

		void Update()
		{
			if (!owner.isAlive
				|| owner.currentHPRatio == 1
				|| (timer -= BattleTime.deltaTime) <= 0)
			{
				Destroy(this);
				return;
			}

			if (!recoverPoint.isAlive)
			{
				ReselectRecoverPoint();
				return;
			}

			if ((owner.position1 - recoverPoint.position1).sqrMagnitude > 3f * 3f)
			{
				if (owner.isIdle && owner.canTakeInput)
				{
					if ((orderAcceptTimer -= BattleTime.deltaTime) <= 0)
					{
						owner.Follow(recoverPoint);
					}
				}
				return;
			}

			if (TryRepositionToNearestEnemy(owner, recoverPoint.position1))
			{
				return;
			}
		}
	}
}
