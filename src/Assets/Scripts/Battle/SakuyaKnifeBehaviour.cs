/*
 * Runs a summoned knife that waits until it times out or an enemy party comes into range within a
 * narrow cone ahead of it. It then homes in on that party, deals damage when it gets close, and
 * dies. In networked play only the owner picks the target, and the choice reaches every peer
 * through FireBridge by actor ID.
 */
using UnityEngine;

public class SakuyaKnifeBehaviour : CreatureBehaviour {
    /// <summary>
    /// A dot product above 0.9 means the enemy is within about 25.8 degrees of the knife's forward
    /// direction.
    /// </summary>
    private const float REACT_ANGLE = 0.9f;
    public GameObject spawnFxPrefab;
    public AudioClip FireSE;

    float damageAmount;
    BattleActor target;

    public override bool isAttacking {
        get { return target != null; }
    }

    protected override void SetupImpl(PartyBehaviour caster, float time) {
        BattleTime.AppendFreezeTarget(gameObject);
        SetTeamID(caster.teamID);
        // The Suicide buff ends the knife after time if it never fires.
        AddBuff(BuffEffect.Type.Suicide, 0, time, caster, BuffEffect.CasterType.Fixed);
        Object.Instantiate(spawnFxPrefab, position1, Quaternion.identity);

        // With attack 100, damage is 30 + 100/5 = 50.
        damageAmount = 30 + caster.status.attack / 5;
    }
    void Update() {
        if (BattleTime.isPaused || isFreezing || !isAlive) {
            return;
        }

        if (target == null) {
            if (netman && !networkView.isMine) {
                return;
            }
            if (nearestEnemyInRange != null && nearestEnemyInRange is PartyBehaviour) {
                if (Vector3.Dot(transform.forward, (nearestEnemyInRange.position1 - position1).normalized) > REACT_ANGLE) {
                    // Dismisses the knife's BuffEffect (SetupImpl adds the Suicide one) before it
                    // fires.
                    GetComponent<BuffEffect>().Dismiss();
                    if (netman) {
                        networkView.RPC("FireBridge", RPCMode.All, gman.GetActorID(nearestEnemyInRange));
                    } else {
                        FireImpl(nearestEnemyInRange);
                    }
                }
            }
        } else if (target.isAlive) {
            transform.LookAt(target.position1);
            Vector3 v = target.position1 - position1;
            float d = v.magnitude;
            // Damage is dealt within one unit of the target. Beyond that, the knife moves toward
            // the target at its status speed each frame.
            if (d <= 1f) {
                target.DoDamage(null, damageAmount, true, false);
                Die();
            } else {
                transform.position += v / d * status.speed * BattleTime.deltaTime;
            }
        } else {
            target = null;
            Die();
        }
    }
    [RPC]
    void FireBridge(int actorID) {
        FireImpl(gman.GetActorFromID(actorID));
    }
    void FireImpl(BattleActor actor) {
        // Sets HP to 99999 and stores the target, which switches isAttacking on.
        SetHP(99999);
        target = actor;
        SoundManager.PlaySEIfExists(FireSE);
    }

    protected override void DieImpl() {
        if (target == null) {
            // A knife that dies without ever firing has DeadFxPrefab cleared before base.DieImpl.
            DeadFxPrefab = null;
        }
        base.DieImpl();
    }
}
