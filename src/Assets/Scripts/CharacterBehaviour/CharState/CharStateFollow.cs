/*
 * Follow state that walks toward a target actor with hysteresis. Starting to move needs a distance
 * of at least moveRange, and once moving it stops only below stopRange. The state ends when the
 * target dies, or when an enemy target is cloaked, unless the follower is Taunted. Movement pauses
 * while the actor is attacking, frozen or dashing, or while the target's position equals its own.
 */
using UnityEngine;

public class CharStateFollow : BattleActor.MoveState
{
	private const float RANGE_OFFSET = 1.2f;

	public  BattleActor              target { get; private set; }
	private BattleActor              actor;
	private BattleActor.Status       status;
	private float                    moveRange;
	private float                    stopRange;

	public void Initialize(BattleActor.Status status, BattleActor target, float range)
	{
		// 自身以外の CharStateFollow は全て終了にしておく
		foreach (var c in GetComponents<CharStateFollow>())
		{
			if (c != this)
			{
				c.ExitState();
			}
		}

		actor       = battleChar.actor;
		this.status = status;
		this.target = target;

		// 城のガードは城の隣に陣取る
		if (target.teamID == actor.teamID && target is OutpostBehaviour)
		{
			moveRange = 3.0f;
			stopRange = 1.8f;
		}
		else
		{
			// Example: range 3 gives moveRange 3 and stopRange 1.8, while range 0.5 hits both
			// floors and gives 1.0 and 0.1.
			moveRange = Mathf.Max(1.0f, range);
			stopRange = Mathf.Max(0.1f, range - RANGE_OFFSET);
		}
	}

	public override void ExitState()
	{
		if (battleChar && actor)
		{
			if (!battleChar.isAttacking && !actor.isFreezing)
			{
				battleChar.Idle();
			}
		}
		base.ExitState();
	}

	private void Update()
	{
		if (!target.isAlive)
		{
			ExitState();
			return;
		}

		// 対象が見えていない場合は終了する
		if (target.isCloaked && target.teamID != actor.teamID)
		{
			// A Taunted buff on the follower keeps it chasing a cloaked enemy.
			var forceFollow = false;
			var bes = actor.GetComponents<BuffEffect>();
			foreach (var be in bes)
			{
				if (be.type == BuffEffect.Type.Taunted)
				{
					forceFollow = true;
					break;
				}
			}

			if (!forceFollow)
			{
				ExitState();
				return;
			}
		}

		if (battleChar.isAttacking || target.position1 == transform.position || actor.isFreezing || actor.isDashing)
		{
			return;
		}

		var dir = target.position1 - transform.position;

		var dis = dir.magnitude;
		if (Mathf.Approximately(0.0f, dis))
		{
			// 対象がこちらに被さっている場合はスルーする。
			battleChar.Idle();
			return;
		}

		// The gap between stopRange and moveRange stops the actor from toggling between Move and
		// Idle at one threshold.
		if (battleChar.isMoving)
		{
			if (dis < stopRange)
			{
				battleChar.Idle();
				return;
			}
		}
		else
		{
			if (dis < moveRange)
			{
				battleChar.Idle();
				return;
			}
		}

		battleChar.Move();
		battleChar.RotateTo(dir);

		// Steps status.velocity units per battle second along the unit direction dir / dis.
		transform.position += (dir / dis * status.velocity) * BattleTime.deltaTime;
	}
}
