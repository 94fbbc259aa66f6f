/*
 * A trap that hides the caster and bars it from attacking or changing leader through three buffs
 * for as long as the trap lasts. Once per second it damages enemies standing inside a rectangle in
 * front of the trap. It ends when its lifetime runs out, when the caster dies or can no longer
 * move, or when any of its buffs is gone. On death it dismisses the remaining buffs and stops its
 * particles. It then waits for the particles to fade before calling DieImpl.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class GensoFuubiBehaviour : TrapObjectBehaviour {

	const float INTERVAL = 1f;

	float lifetime;
	float nextUpdateTime;

	PartyBehaviour[] allEnemies;
	Rect damageAreaRect;
	Vector3 damageAreaPivot;
	Quaternion inverseToDamageArea;

	BuffEffect[] buffs;

	protected override void SetupImpl (PartyBehaviour caster, float time) {
		lifetime = BattleTime.time + time;
		// The enemy list is captured once here, so a party that appears after setup is never
		// damaged.
		allEnemies = Object.FindObjectsOfType(typeof(PartyBehaviour)).Cast<PartyBehaviour>().Where(p => p.teamID != caster.teamID).ToArray();

		SpecaBehaviour speca = caster.speca;
		// The rectangle is centred on the origin: width_radius 4 and height_angle 10 cover x in
		// -2..2 and z in -5..5 in trap-local space.
		damageAreaRect = new Rect(-speca.area.width_radius / 2, -speca.area.height_angle / 2, speca.area.width_radius, speca.area.height_angle);
		damageAreaPivot = transform.position;
		// Only the facing direction is kept, so this rotation maps world offsets into a frame
		// where z runs along the trap's forward and x across it.
		inverseToDamageArea = Quaternion.Inverse(Quaternion.LookRotation(transform.forward));

		buffs = new BuffEffect[] {
			caster.AddBuff(BuffEffect.Type.Hiding, 0, 0, caster,BuffEffect.CasterType.Ally),
			caster.AddBuff(BuffEffect.Type.DontAttack, 0, 0, caster,BuffEffect.CasterType.Ally),
			caster.AddBuff(BuffEffect.Type.DontChangeLeader, 0, 0, caster,BuffEffect.CasterType.Ally)
			};
	}

	protected override void UpdateImpl () {
		// バフ未追加
		if(buffs == null) return;

		// 寿命
		if(BattleTime.time >= lifetime || !caster.isAlive || !caster.canMove) {
			Die();
			return;
		}

		// バフが喰らわれた
		foreach(BuffEffect buff in buffs) {
			// A buff destroyed by Unity compares equal to null, so a buff removed by other code
			// also ends the trap.
			if(buff== null) {
				Die();
				return;
			}
		}

		if(allEnemies == null)							return	;
		if(BattleTime.time < nextUpdateTime)			return	;
		// nextUpdateTime starts at 0, so the first damage tick comes on the first update after
		// setup.
		nextUpdateTime = BattleTime.time + INTERVAL;

		// 敵にダメージ
		foreach(var enemy in allEnemies) {
			// Enemy offsets are rotated into the rectangle's frame, and only the x and z parts are
			// tested.
			Vector3 attackerPos = inverseToDamageArea * (enemy.position1 - damageAreaPivot);
			if(enemy.isAlive && damageAreaRect.Contains(new Vector2(attackerPos.x, attackerPos.z))) {
				float dmg = BattleActor.CalcDamagePartyToParty(caster, enemy);
				enemy.DoDamage(caster, dmg * .33f, true, false);
			}
		}
	}

	protected override IEnumerator DieCoroutine () {
		// バフが残っていたら消す
		foreach(BuffEffect buff in buffs) {
			if(buff != null)	buff.Dismiss();
		}

		// パーティクルを停止する
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in particles) p.Stop();

		// パーティクルがなくなるまで待つ
		while(true) {
			bool isAlive = false;
			foreach(ParticleSystem p in particles) {
				// Playback has already been stopped, so this only waits for particles already
				// emitted to expire.
				isAlive |= p.IsAlive();
			}

			if(isAlive)	yield return null;
			else		break;
		}

		DieImpl();
	}

}
