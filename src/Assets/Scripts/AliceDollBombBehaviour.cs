/*
 * A summoned doll that follows its target, counts down, and explodes to damage nearby enemies.
 * SetupImpl ties it to the caster's team and lifetime and plays the summon effect. Update triggers
 * Die once the doll is close enough and the countdown allows it. DieImpl applies the blast and
 * adjusts the caster's spell-card timer.
 */
using UnityEngine;

public class AliceDollBombBehaviour : CreatureBehaviour {
	public CreatureCountDown countDown;
	public GameObject summonFx;

	private const float TIME_TO_BOMB = 20.0f;
	private const float BOMB_RANGE = 3.0f;

	private PartyBehaviour caster;
	private float baseDamage;
	
	public override bool isAttacking {
		get { return false; }
	}
	
	/// <summary>
	/// Registering with BattleTime first means a doll summoned during a pause is frozen along with
	/// everything else. The Suicide buff ends the doll after the given time.
	/// </summary>
	protected override void SetupImpl(PartyBehaviour caster, float time) {
		BattleTime.AppendFreezeTarget(gameObject);
		this.caster = caster;
		SetTeamID(caster.teamID);
		AddBuff(BuffEffect.Type.Suicide, 0, time, caster, BuffEffect.CasterType.Fixed);
		
		// For example, an intellect of 300 gives 450 + 100 = 550 base damage.
		baseDamage = 450 + caster.status.intellect / 3;

		countDown.noticeTime = TIME_TO_BOMB;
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
		
		// The doll detonates only when both conditions hold: DoFollowMove returns 1.0 or less, and
		// countDown.Value has reached TIME_TO_BOMB or below.
		if (DoFollowMove() <= 1.0f && countDown.Value <= TIME_TO_BOMB) {
			// In a networked game only the owning instance detonates, so the blast is not applied
			// twice.
			if (netman && !networkView.isMine) {
				return;
			}
			
			Die();
		}
	}
	
	protected override void DieImpl() {
		if (!isGameOver) {
			foreach (var enemy in FindAllEnemiesInRange(BOMB_RANGE, true)) {
				// Defense halves into the reduction, so 550 base damage against 100 defense deals
				// 500.
				enemy.actor.DoDamage(null, baseDamage - enemy.actor.status.defense / 2, true, false);
			}
		}
		
		// Timer index 0 is cancelled when the effect name contains "Alice02"; every other case
		// cancels index 1.
		if (caster.speca.effect.Contains("Alice02")) {
			caster.CancelSpecaTimer(0); // 1) スペカのクールタイムを戻す
		} else {
			caster.CancelSpecaTimer(1);
		}
		base.DieImpl();
	}
}
