/*
 * Each frame, passes a callback the flat direction from this object to where the target should be
 * when the remaining time runs out, projected from the target's last measured velocity. Initialize
 * faces once with zero velocity, so it aims at the target's current position.
 */
using System;
using UnityEngine;

/// <summary>
/// 目標がtime秒後に居るはずの地点を予測し、そこへの向きを毎フレームコールバックに渡す
/// 速度は目標の位置の変化から求める。time秒経つと自分を破棄する
/// </summary>
public class FaceTargetWithPrediction : MonoBehaviour
{
	private BattleActor     target;
	private float           timer;
	private Action<Vector3> onFace;
	private Vector3         lastPosition;
	private Vector3         velocity;

	public void Initialize(BattleActor target, float time, Action<Vector3> onFace)
	{
		this.target  = target;
		this.timer   = time;
		this.onFace  = onFace;
		lastPosition = target.position1;
		Face();
	}

	private void Update()
	{
		if (target == null || timer <= 0.0f)
		{
			Destroy(this);
			return;
		}

		float dt = BattleTime.deltaTime;
		if (dt > 0.0f)
		{
			velocity     = (target.position1 - lastPosition) / dt;
			lastPosition = target.position1;
			timer       -= dt;
		}
		Face();
	}

	private void Face()
	{
		// If velocity is (2,0,0) and 0.5 s remain, the aim is 1 unit ahead of the target. A paused
		// frame (dt 0) keeps both values, so the aim holds.
		Vector3 direction = target.position1 + velocity * Mathf.Max(0.0f, timer) - transform.position;
		direction.y = 0.0f;
		onFace(direction);
	}
}
