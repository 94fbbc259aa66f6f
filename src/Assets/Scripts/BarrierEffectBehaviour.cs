/*
 * Colours a barrier effect in its team's colour and puts it on a layer for collisions. Each
 * particle hit flashes it white for one frame's worth of battle time.
 */
using UnityEngine;
using System.Collections;

public class BarrierEffectBehaviour : MonoBehaviour {
	public enum CollisionLayer {
		Team = 0,
		Barrier = 2,
	}
	
	public CollisionLayer collisionLayer;
	private Color teamColor;

	private void SetTeamID(int id) {
		// The layer is the team's base layer plus the enum offset, so Barrier puts the object two
		// layers above that team's Team layer.
		gameObject.layer = (int)collisionLayer + BattleActor.GetTeamLayer(id);
		teamColor = BattleActor.GetTeamColor(id);
		renderer.material.SetColor("_TintColor", teamColor);
		if (particleSystem) {
			particleSystem.startColor = teamColor;
		}
	}
	
	/// <summary>
	/// Re-applies the stored team tint whenever the object is enabled again.
	/// </summary>
	private void OnEnable() {
		renderer.material.SetColor("_TintColor", teamColor);
	}
	
	private void OnParticleCollision(GameObject other) {
		StartCoroutine(HitColorEffectCoroutine());
	}
	
	private IEnumerator HitColorEffectCoroutine() {
		renderer.material.SetColor("_TintColor", Color.white);
		// Waits 1/60 second of battle time. A pause therefore holds the flash white until play
		// resumes.
		yield return StartCoroutine(BattleTime.WaitForSeconds(1.0f / 60.0f));
		renderer.material.SetColor("_TintColor", teamColor);
	}
}
