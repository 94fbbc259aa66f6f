/*
 * At start, finds the player's team object (team1 for team ID 0, else team2) and shows its
 * OnmyoBehaviour's yan name; if that component is missing, the whole object hierarchy is
 * deactivated.
 */
using System;
using UnityEngine;

public class OnmyoDisplay : MonoBehaviour
{
	public SpriteText text;
	void Start()
	{
		var gman = UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		var controller = UnityEngine.Object.FindObjectOfType(typeof(PlayerController)) as PlayerController;
		if (gman != null && controller != null)
		{
			var behaviour = (controller.currentParty.teamID == 0 ? gman.team1 : gman.team2).GetComponent<OnmyoBehaviour>();
			if (behaviour != null)
			{
				text.Text = behaviour.yan.name;
			}
			else
			{
				Disable();
			}
		}
	}

	public void Disable()
	{
		this.gameObject.SetActiveRecursively(false);
	}
}
