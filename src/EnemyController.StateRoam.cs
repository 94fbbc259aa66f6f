/*
 * Keeps an enemy wandering around an anchor position until its timer runs out. The Start coroutine
 * walks it within 1 unit of the anchor, then picks random nearby points and moves there after
 * pauses; Update runs alongside, pulling the owner back beyond 1 unit and issuing its own random
 * moves while idle.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

partial class EnemyController
{
	class EnemyStateRoam : PositionTacticsBase
	{				
		const float ROAM_RANGE_MIN = 1;
		const float ROAM_RANGE_MAX = 5;
		float orderAcceptTimer = 1;
		static int RandomSign()
		{
			// Integer Random.Range excludes its upper bound, so it returns 0 or 1, giving 1 − 0 or
			// 1 − 2.
			return 1 - Random.Range(0, 2) * 2; // -1 or 1
		}

		IEnumerator Start()
		{
			while (owner.isAlive && (owner.position1 - position).sqrMagnitude > 1 * 1)
			{
				if (owner.isIdle && owner.canTakeInput)
				{
					owner.MoveTo(position);
				}
				yield return null;
			}

			var intervalTimer = 2f;
			var destPosition = position;

			while (owner.isAlive && (timer -= BattleTime.deltaTime) > 0)
			{
				if (owner.canTakeInput)
				{
					if ((owner.position1 - destPosition).sqrMagnitude < 1 * 1)
					{
						// The first pause is 2 seconds; later pauses are random between 1 and 5
						// seconds.
						if ((intervalTimer -= BattleTime.deltaTime) < 0)
						{
							intervalTimer = Random.Range(ROAM_RANGE_MIN, ROAM_RANGE_MAX);
							// Each axis offset is 1 to 5 units with a random sign, e.g. 3.2 and −1
							// give position.x − 3.2.
							destPosition.x = position.x + (Random.Range(ROAM_RANGE_MIN, ROAM_RANGE_MAX) * RandomSign());
							destPosition.z = position.z + (Random.Range(ROAM_RANGE_MIN, ROAM_RANGE_MAX) * RandomSign());
							owner.MoveTo(destPosition);
						}
					}
				}
				yield return null;
			}

			Destroy(this);
		}

		void Update()
		{
			if ((timer -= BattleTime.deltaTime) <= 0 || !owner.isAlive)
			{
				Destroy(this);
				return;
			}

			if ((owner.position1 - position).sqrMagnitude > ROAM_RANGE_MIN * ROAM_RANGE_MIN)
			{
				orderAcceptTimer = 1;
				if (owner.isIdle && owner.canTakeInput)
				{
					if ((orderAcceptTimer -= BattleTime.deltaTime) <= 0)
					{
						owner.MoveTo(position);
					}
				}
				return;
			}

			if (owner.isIdle && owner.canTakeInput)
			{
				if ((orderAcceptTimer -= BattleTime.deltaTime) <= 0)
				{
					orderAcceptTimer = Random.Range(ROAM_RANGE_MIN, ROAM_RANGE_MAX);
					owner.MoveTo(
						new Vector3(
							position.x + (Random.Range(ROAM_RANGE_MIN, ROAM_RANGE_MAX) * RandomSign()),
							0,
							position.z + (Random.Range(ROAM_RANGE_MIN, ROAM_RANGE_MAX) * RandomSign())
						)
					);
				}
			}
		}
	}
}
