/*
 * Runs a melee auto-attack on a cooldown. Update fills the timer with battle time; when it is full
 * and an enemy party is within reach, the owning peer computes the damage and applies it locally,
 * or sends it by RPC so every peer runs MeleeAttackImpl. InitNormal or InitExtra sets the cooldown
 * and damage factors, and Rampage switches to a fixed 3-second cycle with longer reach while any
 * rampage is active.
 */
using UnityEngine;

public class SkillMelee : SkillBase {
	const float MELEE_RANGE = 1.0f;
	const float RAMPAGE_RANGE = 1.5f;
	const float RAMPAGE_DELAY = 3.0f;

	GameObject effect;
	GameObject effect2;
	float meleeTimer;
	float timer;
	int rampageCount;
	GameManager gman;

	float damageRate = 1f;
	float lowestDamage = 10f;

	/// <summary>
	/// Fraction of the current cooldown elapsed: against 3 s while rampaging, else against
	/// meleeTimer; timer 7.5 of 15 gives 0.5.
	/// </summary>
	public float rate { get { return rampageCount > 0 ? timer / RAMPAGE_DELAY : timer / meleeTimer; } }

	public SkillMelee() {
	}

	public override void InitNormal() {
		isEx = false;
		meleeTimer = timer = 15f;
		damageRate = 1.25f;
		lowestDamage = 10f;
	}

	public override void InitExtra() {
		isEx = true;
		meleeTimer = timer = 10f;
		damageRate = RAMPAGE_RANGE;
		lowestDamage = 20f;
	}

	/// <summary>
	/// Counts nested activations, and only the last deactivation rescales the timer, keeping its
	/// fraction: 1.5 of 3 s becomes 7.5 of a 15 s cooldown. Activation caps the timer at 3 s, so a
	/// nearly full normal cooldown fires at once.
	/// </summary>
	public void Rampage(bool active)
	{
		if (active) {
			rampageCount++;
			if (timer > RAMPAGE_DELAY) {
				timer = RAMPAGE_DELAY;
			}
		}
		else {
			if (rampageCount == 1) {
				timer = meleeTimer * (timer / RAMPAGE_DELAY);
			}
			rampageCount--;
		}
	}

	public void Exhaust() {
		timer = 0;
	}

	// Use this for initialization
	void Start () {
		gman = FindObjectOfType(typeof(GameManager)) as GameManager;
		effect = Resources.Load("MeleeEffect") as GameObject;
		effect2 = Resources.Load("MeleeEffect 2") as GameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if (party.isFreezing) return;

		bool fire = false;
		if (rampageCount > 0) {
			timer = Mathf.Min(timer + BattleTime.deltaTime, RAMPAGE_DELAY);
			fire = party.isAlive && timer >= RAMPAGE_DELAY;
		}
		else {
			timer = Mathf.Min(timer + BattleTime.deltaTime, meleeTimer);
			fire = party.isAlive && timer >= meleeTimer;
		}

		if (fire) {
			if (Network.peerType != NetworkPeerType.Disconnected && !networkView.isMine) return;

			var lim = (rampageCount > 0 ? RAMPAGE_RANGE : MELEE_RANGE) + (party.isDashing ? 0.5f : 0f);
			// With no enemy party close enough, the timer stays full and the attack fires on the
			// first frame one comes within reach.
			if (party.nearestEnemyInRange != null && party.nearestEnemyInRange is PartyBehaviour && party.nearestEnemyDistance < lim) {
				timer = 0;
				var enemy = party.nearestEnemyInRange;
				// Trace: own attack+defense 40 at rate 1.25 gives 50, minus the enemy's 30 is 20;
				// a dash makes 25; each listed buff multiplies by 1.5 again; halving gives 12.5,
				// floored at lowestDamage.
				var currentDamage = (party.status.attack + party.status.defense) * damageRate - (enemy.status.attack + enemy.status.defense);
				if (party.isDashing) currentDamage *= 1.25f;
				foreach (var buff in party.GetComponents<BuffEffect>()) {
					if (buff.type == BuffEffect.Type.Kirenumononado || buff.type == BuffEffect.Type.Phoenix || buff.type == BuffEffect.Type.TenkaMusou)
						currentDamage *= RAMPAGE_RANGE;
				}
				currentDamage = Mathf.Max(lowestDamage, currentDamage * 0.5f);

				if (Network.peerType != NetworkPeerType.Disconnected) {
					// RPCMode.All includes this peer, so the damage is applied here only through
					// the RPC.
					networkView.RPC ("MeleeAttackRP", RPCMode.All, gman.GetActorID(enemy), currentDamage);
				}
				else {
					MeleeAttackImpl(enemy, currentDamage);
				}
			}
		}
	}

	[RPC]
	void MeleeAttackRP(int actorID, float damage)
	{
		MeleeAttackImpl(gman.GetActorFromID(actorID), damage);
	}

	void MeleeAttackImpl(BattleActor enemy, float damage)
	{
		// Resets the timer on every peer that runs the hit.
		timer = 0;
		
		var fx = party.isDashing ? effect2 : effect;
		party.Reveal();
		if (party.isVisible) {
			gman.soundManager.PlaySE (fx.audio.clip);
		}
		Instantiate(fx, enemy.position1 + Vector3.up, Quaternion.identity);
		enemy.DoDamage(party, damage, true);

		if (!party.isDashing) {
			foreach (var buff in party.GetComponents<BuffEffect>()) {
				if (buff.type == BuffEffect.Type.MissingPower) {
					// Adds DontMove at most once per non-dash hit while a MissingPower buff is
					// present.
					party.AddBuff (BuffEffect.Type.DontMove, 0f, 0.5f);
					break;
				}
			}
		}
	}
}
