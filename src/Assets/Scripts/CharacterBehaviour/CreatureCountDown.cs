/*
 * Each LateUpdate it looks for a Suicide buff on actor. While one exists, it places the number
 * over NumberDisplayRoot and shows the remaining time, colored by urgency. Without one, the
 * display is hidden.
 */
using UnityEngine;

public class CreatureCountDown : NumberDisplay
{
	public GameObject     actor;
	public Transform      NumberDisplayRoot;
	[HideInInspector]
	public float          noticeTime = 10.0f; // 残り秒

	public Color defaultColor = new Color(0.0f, 0.5f, 0.5f, 1.0f);
	public Color noticeColor  = new Color(0.5f, 0.2f, 0.0f, 1.0f);
	private BuffEffect suicide;

	private void LateUpdate()
	{
		if (suicide == null)
		{
			var bes = actor.GetComponents<BuffEffect>();
			foreach (var be in bes)
			{
				if (be.type == BuffEffect.Type.Suicide)
				{
					suicide = be;
					NumberDisplayRoot.gameObject.SetActiveRecursively(true);
					break;
				}
			}
		}

		// カウントダウン対象でなければ、残り時間を非表示にしておしまいです
		if (suicide == null)
		{
			NumberDisplayRoot.gameObject.SetActiveRecursively(false);
			return;
		}

		if (!Camera.main || !Camera.main.enabled)
		{
			return;
		}

		var p = Camera.main.WorldToViewportPoint(NumberDisplayRoot.position);
		// The viewport offset from the center is scaled: a viewport x of 0.75 gives 0.25 × 1024 =
		// 256.
		p.x = (-0.5f + p.x) * 1024.0f;
		p.y = (-0.5f + p.y) * 768.0f;
		p.z = 2.0f;

		transform.position = p;
		transform.rotation = Quaternion.identity;

		Value = suicide.timeRemain;

		if (Value <= 3)
		{
			// At 3 or below, green and blue toggle between 0 and 0.5 every tenth of a second.
			var blink = 0.5f * (Mathf.FloorToInt(Time.time * 10.0f) % 2);
			renderer.material.color = new Color(0.5f, blink, blink);
		}
		else if (Value <= noticeTime)
		{
			renderer.material.color = noticeColor;
		}
		else
		{
			renderer.material.color = defaultColor;
		}
	}
}
