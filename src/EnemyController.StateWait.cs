/*
 * Until its timer expires, only tries the melee skill each frame, issuing no movement.
 */
using UnityEngine;

partial class EnemyController
{
	class EnemyStateWait : PassiveTacticsBase
	{
		void Update()
		{
			if ((timer -= BattleTime.deltaTime) <= 0)
			{
				Destroy(this);
				return;
			}

			if (TryToUseMeleeSkill())
			{
				return;
			}
		}
	}

}
