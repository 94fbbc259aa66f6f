/*
 * A team-coloured barrier with 600 or 400 HP. Damage works out a default amount when it is given
 * 0. Offline it applies the damage locally. Online, only the attacker's owner sends the damage to
 * every peer by RPC, passing the attacker's actor id. The damage lands after a delay unless the
 * attacker has died by then. At 0 HP the barrier breaks. LateUpdate pulses the tint faster and
 * harder as HP drops, and makes it brighter for HP above 400.
 */
using UnityEngine;
using System.Linq;
using System.Collections;

public class IronWallBehaviour : MonoBehaviour {

	const float DEFENSE = 100;
	const float HP_EXTRA = 600;
	const float HP_NORMAL = 400;

	float maxHP = 1;	// 0 除算回避
	float remain = 1;

	public ParticleSystem breakParticle;
	public AudioClip SEBarrier;
	public AudioClip SEBarrierBreak;

	GameManager gman;
	Color teamColor;
	Renderer[] renderers;

	void SetTeamID(int id) {
		teamColor = BattleActor.GetTeamColor(id) / 2f;
		foreach(var p in GetComponentsInChildren<ParticleSystem>()) {
			p.startColor = teamColor;
		}

		// Team 1's barrier is turned to face the opposite way.
		if(id == 1)	transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
	}

	public void Initialize(bool isEx) {
		if(isEx)	maxHP = remain = HP_EXTRA;
		else		maxHP = remain = HP_NORMAL;
	}

	public void Damage(BattleActor attacker, float amount, float delay) {
		//	通常の計算
		if(amount == 0) {
			//	移動を必要としないのでこのスクリプトのある場所で計算するしかないのが辛いところ
			float a = Mathf.Pow(attacker.status.attack / DEFENSE, 0.5f);	//	0.5/DEFENSEはここでパラメータいじって調整してください
			// The integer Random.Range excludes its maximum, so b is 95..105 and c is -5..5.
			float b = Random.Range	(95, 106);//	95..105
			float c = Random.Range	(-5,   6);//	-5..5
			// With attack 400, a is sqrt(4) = 2, so b 100 and c 0 give 200. With attack 4, a is
			// 0.2, so a*b of 20 is raised to the floor of 20.
			amount= Mathf.FloorToInt(Mathf.Max(20, a * b) + c);
		}

		if(Network.peerType == NetworkPeerType.Disconnected) {
			DamageImpl(attacker, amount, delay);
		} else {
			// RPCはすべてのクライアントから呼ばれる.だめー
			if(attacker.networkView.isMine) {
				// RPCMode.All includes the sender, so DamageBridge also runs on this peer. An id
				// stands in for the attacker because an object reference is not passed through the
				// RPC.
				networkView.RPC("DamageBridge", RPCMode.All, gman.GetActorID(attacker), amount, delay);
			}
		}
	}

	[RPC]
	void DamageBridge(int attackerID, float amount, float delay) {
		DamageImpl(gman.GetActorFromID(attackerID), amount, delay);
	}

	void DamageImpl(BattleActor attacker, float amount, float delay) {
		StartCoroutine(DamageCoroutine(attacker, amount, delay));
	}

	IEnumerator DamageCoroutine(BattleActor attacker, float amount, float delay) {
		yield return StartCoroutine(BattleTime.WaitForSeconds(delay));
		// 攻撃者が死んでいたら無効
		if(!attacker.isAlive) yield break;
		// Overkill leaves remain negative.
		if(0 >= (remain -= amount)) {
			Break();
		} else {
			SoundManager.PlaySEIfExists(SEBarrier);
		}
	}

	public void Break() {
		// Pending delayed hits are cancelled, so Break runs only once from damage.
		StopAllCoroutines();
		foreach(var r in renderers) {
			r.gameObject.SetActiveRecursively(false);
		}

		breakParticle.Play();
		gameObject.AddComponent<AutoDestroyParticle>();
		SoundManager.PlaySEIfExists(SEBarrierBreak);
	}

	/************** Monobehaviour ***************/

	void Awake() {
		gman = FindObjectOfType(typeof(GameManager)) as GameManager;

		renderers = GetComponentsInChildren<MeshRenderer>();
	}

	void LateUpdate() {
		foreach(var r in renderers) {
			// progress is 0 at full HP and 1 at 0 HP.
			float progress = 1f - remain / maxHP;

			// remainが低いほど，freqが高く，intensityが大きくなる
			float intensity = 20 + 40f * progress;	// periodで間隔調整するために(intensityではない) 20..60
			float freq = 0.02f + 0.3f * progress;	// 0.02..0.32
			// extraのremain増加分200に付き235%強くなる
			float extraLuster = 1 + 2.35f * (Mathf.Max(0, remain - HP_NORMAL) / 200);

			Color c = teamColor;
			c.r *= extraLuster;
			c.g *= extraLuster;
			// Blue is capped at 0.5, while red and green are not.
			c.b = Mathf.Min(0.5f, c.b * extraLuster);
			// Alpha swings around 0.45 by plus or minus freq.
			c.a = (0.45f + Mathf.Sin(BattleTime.time * intensity) * freq);
			r.material.SetColor("_TintColor", c);
		}
	}
}
