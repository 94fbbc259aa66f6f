/*
 * Manages two team-tinted particle effects attached to the party leader: a bullet spread played by
 * Fire, and a dash-linked blazing strike. BlazingStar is sent by the owning peer to all peers by
 * RPC, or runs directly offline. Each copy waits for a dash, then hits every enemy within cover
 * range once per dash, with a distance-based delay. Both effects stop and clear while the party is
 * dead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillScatteringBullet : SkillBase {
	ParticleSystem spread;
	ParticleSystem blazing;

	public SkillScatteringBullet() {
	}

	public override void InitNormal() {
		isEx = false;
	}

	public override void InitExtra() {
		isEx = true;
	}

	/// <summary>
	/// Gets the damage of scattering bullets.
	/// </summary>
	/// <value>The damage.</value>
	public float damage {
		get {
			// Integer Random.Range excludes its maximum, so this is 5 to 9 plus intellect/10;
			// intellect 50 gives 10 to 14.
			return UnityEngine.Random.Range(5, 10) + party.status.intellect / 10f;
		}
	}

	// Use this for initialization
	void Start () {
		var obj = Instantiate (Resources.Load ("ScatteringBullet") as GameObject) as GameObject;
		obj.transform.parent = party.leader.transform;
		// Reuses the prefab's stored position and rotation as an offset from the leader.
		obj.transform.localPosition = obj.transform.position;
		obj.transform.localRotation = obj.transform.rotation;
		spread = obj.GetComponent<ParticleSystem>();
		spread.startColor = BattleActor.GetTeamColor (party.teamID);
		// isEx is read here, so InitNormal or InitExtra must run before Start.
		spread.emissionRate = isEx ? 100 : 60;

		obj = Instantiate (Resources.Load ("BlazingStar") as GameObject) as GameObject;
		obj.transform.parent = party.leader.transform;
		obj.transform.localPosition = obj.transform.position;
		obj.transform.localRotation = obj.transform.rotation;
		blazing = obj.GetComponent<ParticleSystem>();
		blazing.startColor = BattleActor.GetTeamColor (party.teamID);
	}

	void LateUpdate () {
		if (!party.isAlive) {
			spread.Stop ();
			spread.Clear ();
			blazing.Stop ();
			blazing.Clear ();
		}
	}

	public void Fire()
	{
		spread.Play ();
	}

	public void BlazingStar()
	{
		if (Network.peerType != NetworkPeerType.Disconnected) {
			if (networkView.isMine) {
				networkView.RPC ("BlazingStarImpl", RPCMode.All);
			}
		}
		else {
			BlazingStarImpl ();
		}
	}

	[RPC]
	void BlazingStarImpl()
	{
		StartCoroutine (BlazingStarCoroutine ());
	}

	IEnumerator BlazingStarCoroutine()
	{
		while (!party.isDashing) yield return null;
		party.Reveal ();
		blazing.Play ();
		if (party.isVisible) SoundManager.PlaySEIfExists(blazing.audio.clip);
		var hitted = new List<BattleActor> ();
		var blazingDamage = damage * (2f + party.status.speed * 0.2f);
		while (party.isDashing) {
			foreach (var enemy in party.FindAllEnemiesInRange(party.status.coverRange, true)) {
				if (hitted.IndexOf (enemy.actor) < 0) {
					hitted.Add (enemy.actor);
					// Speed 10 makes four times the damage; an enemy 4 units away takes it after
					// 0.6 s.
					enemy.actor.DelayedDamage (party, blazingDamage, true, enemy.distance * 0.15f);
				}
			}
			yield return null;
		}
	}
}
