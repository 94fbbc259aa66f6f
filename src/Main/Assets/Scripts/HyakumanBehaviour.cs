/*
 * Throws a fireball in an arc from 3 units above the caster to the targetSight position over at
 * least one second. During the flight an inner ring grows and an outer ring shrinks while both
 * fade in with the team colour. When the fireball drops back to its launch height, every living
 * enemy within size of the trap, except outposts, takes damage. The trap then spawns an explosion,
 * plays its sound and dies.
 */
using UnityEngine;
using System.Linq;
using System.Collections;

public class HyakumanBehaviour : TrapObjectBehaviour {

	public GameObject fireball;
	public GameObject explosion;
	public GameObject targetSight;
	public GameObject targetTimerIn;
	public GameObject targetTimerOut;
	public AudioClip throwSE;
	public AudioClip exploSE;

	public float size = 6f;
	public float height = 20f;

	float damageBase;
	float sqrRange;
	Vector3 basePos;
	Vector3 velocity;
	float delay;
	float timer;
	float yAccel;
	Color teamColor;

	protected override void SetupImpl (PartyBehaviour caster, float time) {
		damageBase = caster.status.attack;
		// Distances are compared squared, so no square root is needed.
		sqrRange   = size * size;
		basePos    = caster.position1 + Vector3.up * 3;

		fireball.transform.position = basePos;

		// Delay is at least 1, so the rings and the arc never divide by zero or less than one
		// second.
		delay    = Mathf.Max(1, time);
		// The horizontal part covers the distance to the target in delay seconds; y is replaced by
		// the launch speed.
		velocity = (targetSight.transform.position - basePos) / delay;
		velocity.y = height;

		// Vertical speed falls to zero at delay/2 and to -height at delay. With delay 2 and height
		// 20, yAccel is 20, the peak comes at 1 s and the landing at 2 s.
		yAccel = velocity.y / (delay / 2);

		teamColor = BattleActor.GetTeamColor(caster.teamID);
		teamColor = teamColor / 2;	// teamColorは結構光るから半分黒にする
		teamColor.a = .5f;
		targetSight.renderer.material.SetColor("_TintColor", teamColor);
		targetTimerIn.renderer.material.SetColor("_TintColor", Color.clear);
		targetTimerOut.renderer.material.SetColor("_TintColor", Color.clear);

		// targetSightをiTweenで大きくしてflashでわからなくする
		const float timeDelay = 1.2f;
		const float timeScale = .5f;
		// Doubling size makes the sight's diameter match the damage radius.
		float scale = size * 2;

		targetSight.transform.localScale = Vector3.zero;
		iTween.ScaleTo(targetSight, iTween.Hash(
										"scale", new Vector3(scale, 1, scale),
										"time", timeScale,
										"delay", timeDelay
										));
		StartCoroutine(ThrowSECoroutine());
	}

	IEnumerator ThrowSECoroutine() {
		while(BattleTime.isPaused) yield return null;

		SoundManager.PlaySEIfExists(throwSE);
	}

	protected override void UpdateImpl () {
		// タイマー更新
		float scaleIn  = .98f * timer / delay;
		// scaleIn rises from 0 to 0.98 while scaleOut falls from 2.98 to 0.98, so the two rings
		// meet when timer reaches delay.
		float scaleOut = 2.98f -  2 * timer / delay;

		targetTimerIn.transform.localScale = new Vector3(scaleIn, 0.5f, scaleIn);
		targetTimerOut.transform.localScale = new Vector3(scaleOut, 0.5f, scaleOut);

		// Alpha scales too, from 0 up to teamColor's 0.5.
		Color c = teamColor * (timer / delay);
		targetTimerIn.renderer.material.SetColor("_TintColor", c);
		targetTimerOut.renderer.material.SetColor("_TintColor", c);

		// 着弾更新
		fireball.transform.Translate(velocity * BattleTime.deltaTime);

		if(fireball.transform.position.y <= basePos.y) {
			Vector3 pivot = transform.position;
			foreach(var t in
				Object.FindObjectsOfType(typeof(BattleActor)).Cast<BattleActor>()
					.Where(e => e.isAlive && e.teamID != caster.teamID)
					.Where(e => !(e is OutpostBehaviour))
					.Where(e => (e.position1 - pivot).sqrMagnitude < sqrRange)) {
				// With caster attack 150 and target attack 100, damage is 250. With 50 against 400
				// the sum is -150, which is clamped to 1.
				float dmg = Mathf.Max(1, 200 + (damageBase - t.status.attack));
				t.DoDamage(null, dmg, true, false);
			}
			Instantiate(explosion, pivot, Quaternion.identity);
			SoundManager.PlaySEIfExists(exploSE);
			Die();
		} else {
			timer    += BattleTime.deltaTime;
			velocity.y -= yAccel * BattleTime.deltaTime;
		}
	}

	protected override IEnumerator DieCoroutine () {
		// Waits one frame before DieImpl.
		yield return null;
		DieImpl();
	}
}
