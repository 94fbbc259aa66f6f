/*
 * Base for battle characters that fire particle bullets from a turret on a cooldown. Attack starts
 * the cooldown from the actor's status, and Update counts both it and fireTimer down by
 * BattleTime. When fireTimer reaches zero, the turret starts emitting. FaceTurret, StopTurret and
 * ClearBullet do nothing until SetTeamID has created the turret.
 */
using UnityEngine;

public abstract class BattleChar : MonoBehaviour {

	public bool isAttacking = false;
	protected float attackTime;
	
	internal BattleActor actor;
	private const float BULLET_SPEED = 15f;

	public CharStatus baseStatus = new CharStatus();

	private ParticleEmitter turret;

	private Renderer visibilityCheckTarget;
	
	/// <summary>
	/// False while no renderer is set; otherwise it is Unity's visibility flag for that renderer.
	/// </summary>
	public bool isVisible {
		get {
			return visibilityCheckTarget && visibilityCheckTarget.isVisible;
		}
	}
	
	public virtual float Attack() {
		fireInterval = actor.status.fireInterval;
		
		return attackTime;
	}
	
	internal void FaceTurret(Vector3 direction) {
		if( turret ) {
			// Speed scales with the length of direction, so a unit vector gives speed 15.
			turret.worldVelocity = direction * BULLET_SPEED;
		}
	}
		
	internal void StopTurret() {
		if( turret ) {
			turret.emit = false;
		}
	}
	
	internal void ClearBullet() {
		if( turret ) {
			turret.ClearParticles();
		}
	}
	
	public void SetVisibilityCheckTarget(Renderer target) {
		visibilityCheckTarget = target;
	}
	
	
	float fireInterval = 0;
	protected float fireTimer = 0;
	
	public abstract bool isMoving {
		get;
	}
	
	public bool canAttack {
		get {
			// Any DontAttack or Shoukyokuteki buff on the actor blocks attacks, whatever the
			// cooldown.
			foreach(var buff in actor.GetComponents<BuffEffect>()) {
				if( buff.type == BuffEffect.Type.DontAttack || buff.type == BuffEffect.Type.Shoukyokuteki ) {
					return false;
				}
			}
			return fireInterval <= 0;
		}
	}
	
	public void ResetAttackInterval() {
		fireInterval = 0;
	}
	
	public void ExhaustAttackInterval() {
		// Lengthens the cooldown to at least half the status interval but never shortens it: with
		// interval 2, 0.3 left becomes 1, and 1.5 left stays 1.5.
		fireInterval = Mathf.Max(actor.status.fireInterval / 2, fireInterval);
	}
	
	public abstract void RotateTo( Vector3 direction );
	public abstract void ResetState();
	public abstract void Idle();
	public abstract void Move();

	protected abstract Vector3 TurretPosition {
		get;
	}
	
	private void SetTeamID( int id ) {
		// The team id indexes bulletType, and the clone is parented so it moves with this
		// character.
		if( baseStatus.bulletType != null && baseStatus.bulletType[id] != null ) {
			var bullet = Instantiate( baseStatus.bulletType[id] ) as GameObject;
			turret = bullet.particleEmitter;
			bullet.transform.parent = transform;
			bullet.transform.localPosition = TurretPosition;
			bullet.renderer.material.SetColor( "_TintColor", BattleActor.GetTeamColor( id ) );
		}
	}
	
	protected virtual void Update() {
		if( fireInterval > 0 ) {
			// Clamped so the cooldown settles at exactly zero, which canAttack treats as ready.
			fireInterval = Mathf.Max( 0, fireInterval - BattleTime.deltaTime );
		}
		
		if( fireTimer > 0 ) {
			fireTimer -= BattleTime.deltaTime; 
			if( fireTimer <= 0 ) {
				// The shot sound plays only when emission switches on from off and the character
				// is visible.
				if( turret.audio.clip != null && !turret.emit && isVisible ) { // 発射音
					SoundManager.PlaySEIfExists( turret.audio.clip );
				}
				turret.emit = true;
			}
		}
	}
	
}
