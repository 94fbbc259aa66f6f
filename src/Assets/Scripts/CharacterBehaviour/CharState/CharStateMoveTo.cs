/*
 * Move state that walks straight to a fixed point at status.velocity per battle second, turning
 * toward it, and exits on arrival. Arrival means exact equality, near-zero distance, or a step
 * longer than the distance left; in the last two cases it snaps onto the destination. Movement
 * pauses while the actor is attacking, frozen or dashing.
 */
using UnityEngine;

public class CharStateMoveTo : BattleActor.MoveState
{
	public Vector3 destination { get; private set; }
	private BattleActor        actor;
	private BattleActor.Status status;

	public void Initialize(BattleActor.Status status, Vector3 destination)
	{
		// 自身以外の CharStateMoveTo は全て終了にしておく
		foreach (var c in GetComponents<CharStateMoveTo>())
		{
			if (c != this)
			{
				c.ExitState();
			}
		}
		actor = battleChar.actor;

		this.status = status;

		this.destination = destination;
		if (destination == transform.position)
		{
			ExitState();
			return;
		}
	}

	public override void ExitState()
	{
		if (!actor.isFreezing)
		{
			battleChar.Idle();
		}
		base.ExitState();
	}

	private void Update()
	{
		if (battleChar.isAttacking || actor.isFreezing || actor.isDashing)
		{
			return;
		}

		if (destination == transform.position)
		{
			ExitState();
			return;
		}

		var dir = destination - transform.position;

		var dis = dir.magnitude;
		if (Mathf.Approximately(0.0f, dis))
		{
			transform.position = destination;
			ExitState();
			return;
		}

		battleChar.Move();
		battleChar.RotateTo(dir);

		var step = (dir / dis * status.velocity) * BattleTime.deltaTime;
		// Example: with 0.1 units left and a step of 0.2, the actor snaps to the destination
		// instead of overshooting.
		if (dis < step.magnitude)
		{
			transform.position = destination;
			ExitState();
		}
		else
		{
			transform.position += step;
		}
	}
}
