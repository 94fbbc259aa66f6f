/*
 * A summoned doll turret that follows a target, tilts while moving, aims at the target, and fires
 * on a fixed battle-time interval. Only the owning network instance fires. Each shot can be
 * absorbed by a barrier; otherwise it damages the target and any of the target's living allies
 * lined up behind it. When the turret dies it adjusts the caster's spell-card timer the same way
 * the bomb doll does.
 */
using UnityEngine;
using System.Linq;

public class AliceDollTurretBehaviour : CreatureBehaviour {
	public float attackInterval = 2.0f;
	public ParticleSystem attackRangeIndicator;
	public GameObject summonFx;

	private PartyBehaviour caster;
	private float attackIntervalTimer;
	
	public override bool isAttacking {
		// The turret counts as attacking while any particle from its last shot is still alive.
		get { return turret.particleCount > 0; }
	}
	
	protected override void SetupImpl(PartyBehaviour caster, float time) {
		BattleTime.AppendFreezeTarget(gameObject);
		this.caster = caster;
		SetTeamID(caster.teamID);
		AddBuff(BuffEffect.Type.Suicide, 0, time, caster, BuffEffect.CasterType.Fixed);
		
		attackRangeIndicator.startColor = BattleActor.GetTeamColor(caster.teamID);
		animation.enabled = true;
		animation.Play();
		GameObject fx = (GameObject)Instantiate(summonFx, transform.position, Quaternion.identity);
		var color = BattleActor.GetTeamColor(teamID);
		foreach (var mr in fx.GetComponentsInChildren<MeshRenderer>()) {
			mr.material.SetColor("_TintColor", color);
		}
		foreach (var ps in fx.GetComponentsInChildren<ParticleSystem>()) {
			ps.startColor = color;
		}
		SoundManager.PlaySEIfExists(fx.audio.clip);
	}
	
	private void Update() {
		if (BattleTime.deltaTime == 0.0f) {
			return;
		}
		
		if (BattleTime.isPaused || isFreezing || !isAlive) {
			return;
		}
		
		DoFollowMove();
		// The model tilts 30 degrees forward while moving and levels out when stopped, turning at
		// most 60 degrees per second of battle time.
		visualRoot.localRotation = Quaternion.RotateTowards(
			visualRoot.localRotation, isMoving ? Quaternion.Euler(30,0,0) : Quaternion.identity, 60 * BattleTime.deltaTime);
		
		if (followTarget != null) {
			turret.transform.rotation = Quaternion.LookRotation(followTarget.position1 - position1);
		}
		
		// 攻撃
		if (netman && !networkView.isMine) {
			return;
		}
		// With an interval of 2, a shot resets the timer to 2, and the next shot comes about 2
		// seconds of battle time later. The timer only counts down when no shot is fired, so it
		// can go below zero while waiting for a PartyBehaviour target and fires as soon as one
		// appears.
		if (attackIntervalTimer <= 0.0f && nearestEnemyInRange is PartyBehaviour) {
			Attack(nearestEnemyInRange);
			attackIntervalTimer = attackInterval;
		} else {
			attackIntervalTimer -= BattleTime.deltaTime;
		}
	}
	
	protected override void AttackImpl(BattleActor target) {
		turret.Emit();
		
		// バリアとか地形遮蔽で届かねぇから任せた
		if (BattleActor.CheckAndDamageToBarrier(position1, turret.transform.forward, nearestEnemyDistance, this, status.attack, 0.2f, 0.0f)) {
			return;
		}

		Vector3 targetV = target.position1 - position1;
		float targetDist = nearestEnemyDistance;
		// Falls back to the turret's facing when the distance is zero, which avoids dividing by
		// zero.
		Vector3 targetDir = targetDist > 0.0f ? targetV / targetDist : turret.transform.forward;
		// 命中対象を攻撃
		target.DelayedDamage(this, status.attack, true, targetDist * 0.04f);
		
		// 命中対象と同じ部隊にいる攻撃対象外キャラクタめっちゃ攻撃してくんで回避してくだち
		foreach (var ally in target.otherAllyParty.Where(p=>p.isAlive)) {
			Vector3 diff = ally.position1 - position1;
			float dist = diff.magnitude;
			if (dist > status.coverRange) {
				continue;
			}
			if (dist == 0.0f) {
				ally.DelayedDamage(this, status.attack, true, 0);
				continue;
			}
			if (Vector3.Dot(targetDir, diff / dist) > 0.9f) {
				ally.DelayedDamage(this, status.attack, true, dist * 0.04f);
			}
		}
	}
	
	protected override void DieImpl() {
		if (caster.speca.effect.Contains("Alice01")) {
			caster.CancelSpecaTimer(0); // 1) スペカのクールタイムを戻す
		} else {
			caster.CancelSpecaTimer(1);
		}
		base.DieImpl();
	}
}
