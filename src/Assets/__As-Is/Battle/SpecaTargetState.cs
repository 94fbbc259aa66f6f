/*
 * While the caster lives, tints this actor green if on the caster's team or red if not, pulsing
 * each second; it then removes itself.
 */
using UnityEngine;

public class SpecaTargetState : MonoBehaviour {
	public PartyBehaviour caster;
	
	private BattleActor actor;
	
	void Start() {
		actor = GetComponent<BattleActor>();
	}
	
	void LateUpdate () {
		if (caster == null || !caster.isAlive) {
			Destroy(this);
			return;
		} else {
	        Color color = (actor.teamID == caster.teamID) ? Color.green : Color.red;
		    // Alpha runs from 0.2 to 0.5.
		    color.a = 0.2f + Mathf.Abs(Mathf.Sin(BattleTime.time*Mathf.PI))*0.3f;
		    actor.SetOverlayColor(color);
        }
	}
	
	/// <summary>
	/// Destroying the enabled component above also triggers this, clearing the tint.
	/// </summary>
	void OnDisable() {
		actor.SetOverlayColor(Color.clear);
   }
}
