/*
 * A summoned creature that joins the freeze targets, tints itself by team, kills itself after the
 * given time through a Suicide buff, and plays its summon effect. Once per second it gives a
 * damage-over-time buff to enemies within 5 units. An enemy is skipped if it already carries any
 * buff from the same caster. On death it cancels the caster's spell-card timer 0 or 1, chosen by
 * whether the effect name contains "Medicine01".
 */
using UnityEngine;
using System.Linq;

public class MedicineDollBehaviour : CreatureBehaviour {

	const float UPDATE_INTERVAL = 1f;
	const float POISON_RANGE = 5f;

	PartyBehaviour caster;
	float nextUpdateTime;

	public GameObject summonFx;
	public Color[] poisonColor = new Color[2];
	public Color[] circleColor = new Color[2];
	public ParticleSystem poisonParticle;
	public Renderer circleRenderer;

	public override bool isAttacking { get { return false; } }

	protected override void SetupImpl(PartyBehaviour caster, float time) {
		BattleTime.AppendFreezeTarget(gameObject);	//	遅い組の終了時freezeを解除

		this.caster = caster;
		SetTeamID(caster.teamID);
		// teamID indexes these two-element arrays, so it must be 0 or 1.
		poisonParticle.startColor = poisonColor[caster.teamID];
		circleRenderer.material.SetColor("_TintColor", circleColor[caster.teamID]);
		AddBuff(BuffEffect.Type.Suicide, 0, time, caster,BuffEffect.CasterType.Fixed);

		animation.enabled = true;
		animation.Play();

		// エフェクト出す
		GameObject fx = Instantiate(summonFx, transform.position, Quaternion.identity) as GameObject	;
		Color c = BattleActor.GetTeamColor(teamID);
		foreach(var r in fx.GetComponentsInChildren<MeshRenderer>()) r.material.SetColor("_TintColor", c);
		foreach(var p in fx.GetComponentsInChildren<ParticleSystem>()) p.startColor = c;
		SoundManager.PlaySEIfExists( fx.audio.clip)	;
	}

	void Update() {

		// 何もしない
		if(BattleTime.isPaused || isFreezing || !isAlive)	return;

		if(BattleTime.time < nextUpdateTime)	return;

		nextUpdateTime = BattleTime.time + UPDATE_INTERVAL;

		foreach(var x in FindAllEnemiesInRange(POISON_RANGE, true)) {
			// もう毒状態異常が付与されている敵は追加しない
			bool poissed = false;
			foreach(var buff in x.actor.GetComponents<BuffEffect>()) {
				// The check matches on the caster only, so a buff of any type from this caster
				// blocks the poison.
				if(buff.caster == caster)	{poissed = true; break;}
			}
			if(poissed)	continue;

			// 毒の状態異常を付与
			x.actor.AddBuffRP(BuffEffect.Type.DamageOverTime, 1000 / 60f, 45, caster, BuffEffect.CasterType.Enemy);
		}
	}

	protected override void DieImpl () {
		if (caster.speca.effect.Contains("Medicine01")) {
			caster.CancelSpecaTimer(0);
		} else {
			caster.CancelSpecaTimer(1);
		}
		base.DieImpl();
	}
}
