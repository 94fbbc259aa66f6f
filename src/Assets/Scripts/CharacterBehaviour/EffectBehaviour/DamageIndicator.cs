/*
 * Shows a damage number anchored to a world point. Initialize sets the value, colors it red for
 * damage above zero and green otherwise, shifts it down by offset and starts an iTween rise of
 * MOVE_DISTANCE. LateUpdate keeps the number tracking the world point and deactivates the object
 * once the tween is gone, unless battle time is paused.
 */
using UnityEngine;

public class DamageIndicator : MonoBehaviour
{
	private Vector3 world;

	public NumberDisplay number;

	public float y
	{
		get { return number.transform.localPosition.y; }
	}

	public float offset { get; private set; }

	private static readonly Color negColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
	private static readonly Color posColor = new Color(0.0f, 0.5f, 0.0f, 1.0f);

	public const float MOVE_DISTANCE = 20.0f;

	private void FollowWorldPosition()
	{
		var p = Camera.main.WorldToViewportPoint(world);
		p.x = (-0.5f + p.x) * 1024.0f;
		p.y = (-0.5f + p.y) * 768.0f;
		p.z = 2.0f;

		transform.position = p;
	}

	public void Initialize(float damage, Vector3 world, float offset)
	{
		this.world  = world;
		this.offset = offset;

		FollowWorldPosition();
		number.Value = (int)damage;
		number.transform.localPosition = Vector3.down * offset;
		number.renderer.material.color = damage > 0.0f ? negColor : posColor;
		// Paused battles get a slower rise of 1.5 s instead of 0.5 s.
		var time = BattleTime.isPaused ? 1.5f : 0.5f;
		iTween.MoveAdd(number.gameObject, iTween.Hash("y", MOVE_DISTANCE, "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", time));
	}

	private void LateUpdate()
	{
		if (!Camera.main || !Camera.main.enabled)
		{
			return;
		}

		// The number keeps following the world point while its iTween component is present.
		if (number.GetComponent<iTween>() != null || BattleTime.isPaused)
		{
			FollowWorldPosition();
		}
		else if (!BattleTime.isPaused)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
