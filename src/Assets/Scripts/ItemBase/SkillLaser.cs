/*
 * Charge-and-fire laser. The caller passes ChargeLaser whether the button is held. A charge starts
 * when the cooldown is full and the party is neither moving nor attacking. While held, the charge
 * grows, the sight line lengthens and widens, and the cooldown timer drains. Releasing after the
 * minimum charge, or reaching the maximum, fires. Begin, end and shoot are sent by RPC from the
 * view's owner to all peers when networked, and called directly otherwise. Shoot damages live
 * enemy parties inside a rectangle in laser space.
 */
using UnityEngine;
using System.Linq;

public class SkillLaser : SkillBase {
    /// <summary>
    /// In laser-local x/z, this covers x from -2 to 2 and z from -1 to 10 ahead of the party.
    /// </summary>
    static readonly Rect DAMAGE_AREA = new Rect(-2, -1, 4, 11);

    private const float MIN_CHARGE_TIME = 1.25f;
    /// <summary>
    /// Charge is capped at 4.25 s, which gives at most 3 s of bonus charge.
    /// </summary>
    private const float MAX_CHARGE_TIME = MIN_CHARGE_TIME + 3f;

    GameObject laserCharge;
    GameObject laserShoot;
    LineRenderer laserSight;

    float timer;
    float charge;
    float cooldown;
    float baseDamage;
    GameManager gman;

    GameObject chargeFx;

    public bool isCharging {
        get {
            // Charging means a charge effect exists. EndChargeImpl clears it.
            return chargeFx != null;
        }
    }
    public float rate {
        get {
            return timer / cooldown;
        }
    }

    public override void InitNormal() {
        cooldown = 25;
        baseDamage = 80f;
    }
    public override void InitExtra() {
        cooldown = 15;
        baseDamage = 120f;
    }

    public void Exhaust() {
        timer = 0;
        charge = 0;
    }

    void Start() {
        // Starts with the cooldown full, so the laser is ready as soon as it spawns.
        timer = cooldown;
        gman = FindObjectOfType(typeof(GameManager)) as GameManager;
        laserCharge = Resources.Load("LaserCharge") as GameObject;
        laserShoot = Resources.Load("LaserShoot") as GameObject;
        // The sight's parent transform carries the aim. Shoot reads its rotation for the damage
        // area.
        laserSight = (Instantiate(Resources.Load("LaserSight") as GameObject) as GameObject).GetComponentInChildren<LineRenderer>();
        laserSight.SetPosition(0, Vector3.zero);
    }
    public void SetLaserSightDirection(Vector3 direction) {
        laserSight.transform.parent.rotation = Quaternion.LookRotation(direction);
    }

    public bool ChargeLaser(bool charging) {
        if (!party.isAlive || party.isFreezing || party.isDashing) {
            return false;
        }
        if (isCharging) {
            party.Reveal();
            if (!charging) {
                if (charge < MIN_CHARGE_TIME) {
                    EndCharge();
                } else {
                    // Bonus charge is the time past the minimum, capped at 3. A charge of 2.25
                    // gives 1.
                    Shoot(Mathf.Min(3f, charge - MIN_CHARGE_TIME));
                }
            } else {
                charge += BattleTime.deltaTime;
                float t = charge / MIN_CHARGE_TIME;
                // Point 0 reaches the full length of 10 once t reaches 0.1, which is after 0.125
                // s.
                laserSight.SetPosition(0, new Vector3(0, 0, Mathf.Min(10f, 100f * t)));
                // Width is 4 at the minimum charge and 8.8 at the maximum (t = 3.4).
                float w = 2f + 2f * t;
                laserSight.SetWidth(w, w);
                // The cooldown drains as charge builds and reaches zero at the minimum charge, so
                // a cancelled charge still empties it.
                timer = Mathf.Max(0, (1 - t) * cooldown);

                if (charge >= MAX_CHARGE_TIME) {
                    Shoot(Mathf.Min(3f, charge - MIN_CHARGE_TIME));
                }
            }
            return true;
        } else {
            // Starting a charge also needs a full cooldown and a party that is neither moving nor
            // attacking.
            if (charging && rate >= 1f && !party.isMoving && !party.isAttacking) {
                party.Reveal();

                BeginCharge();
                return true;
            }
        }
        return false;
    }

    void BeginCharge() {
        if (Network.peerType != NetworkPeerType.Disconnected) {
            if (networkView.isMine) {
                networkView.RPC("BeginChargeImpl", RPCMode.All);
            }
        } else {
            BeginChargeImpl();
        }
    }
    [RPC]
    void BeginChargeImpl() {
        charge = 0;
        chargeFx = Instantiate(laserCharge) as GameObject;
        chargeFx.audio.volume = gman.soundManager.volumeSE;
        chargeFx.audio.Play();
        // exSpeed is lowered by 10 for the whole charge. EndChargeImpl adds it back.
        party.status.exSpeed -= 10;
    }
    public void EndCharge() {
        if (Network.peerType != NetworkPeerType.Disconnected) {
            if (networkView.isMine) {
                networkView.RPC("EndChargeImpl", RPCMode.All);
            }
        } else {
            EndChargeImpl();
        }
    }
    [RPC]
    void EndChargeImpl() {
        charge = 0;
        laserSight.SetPosition(0, Vector3.zero);
        // The isCharging check restores exSpeed only once for each charge that was started.
        if (isCharging) {
            foreach (var ps in chargeFx.GetComponentsInChildren<ParticleSystem>()) {
                ps.Stop();
            }
            // The effect is handed to AutoDestroyParticle once its particles stop, instead of
            // being destroyed at once.
            chargeFx.AddComponent<AutoDestroyParticle>();
            chargeFx.audio.Stop();
            chargeFx = null;

            party.status.exSpeed += 10;
        }
    }

    void Shoot(float amount) {
        Quaternion rotation = laserSight.transform.parent.rotation;
        Quaternion inv = Quaternion.Inverse(rotation);
        Vector3 pivot = party.position1;
        var targets = gman.allActors
            .Select(a => new { a = a, relpos = inv * (a.position1 - pivot) })
            .Where(a => a.a is PartyBehaviour && a.a.isAlive && a.a.teamID != party.teamID && DAMAGE_AREA.Contains(new Vector2(a.relpos.x, a.relpos.z)))
            .Select(a => a.a);

        // With intellect 90 and a bonus of 1, damage is 80 + 90/3 × 1 = 110.
        float damage = baseDamage + party.status.intellect / 3f * amount;
        // A barrier along the beam takes this damage first, and the targets then get 75% of it.
        if (BattleActor.CheckAndDamageToBarrier(pivot, laserSight.transform.parent.forward, DAMAGE_AREA.height, party, damage, 0.05f, 0)) {
            damage *= 0.75f;
        }
        // Each extra target cuts damage by a third: 1 target takes full damage, 2 take 0.667 each,
        // and 3 take 0.333 each.
        damage *= 1f - 0.3333f * (targets.Count() - 1);

        foreach (var t in targets) {
            t.DelayedDamageRP(party, damage, true, 0.1f);
        }

        if (Network.peerType != NetworkPeerType.Disconnected) {
            if (networkView.isMine) {
                networkView.RPC("ShootImpl", RPCMode.All, rotation);
            }
        } else {
            ShootImpl(rotation);
        }
    }
    [RPC]
    void ShootImpl(Quaternion rotation) {
        party.Reveal();
        EndChargeImpl();

        GameObject go = Instantiate(laserShoot, party.leader.transform.position, rotation) as GameObject;
        SoundManager.PlaySEIfExists(go.audio.clip);
    }

    void Update() {
        // Freezing cancels a charge in progress.
        if (party.isFreezing) {
            if (isCharging) {
                EndCharge();
            }
            return;
        }
        if (isCharging) {
            if (!party.isAlive) {
                EndCharge();
            } else if (Network.peerType != NetworkPeerType.Disconnected && !networkView.isMine) {
                charge += BattleTime.deltaTime;
                float t = charge / MIN_CHARGE_TIME;
                timer = Mathf.Max(0, (1 - t) * cooldown);
            }
        } else {
            // Refills the cooldown while not charging, capped at the cooldown length.
            timer = Mathf.Min(timer + BattleTime.deltaTime, cooldown);
        }
    }
    void LateUpdate() {
        // Keeps the charge effect and the sight on the leader's position each frame.
        if (isCharging) {
            Transform t = laserSight.transform.parent;
            Vector3 pos = party.leader.transform.position;
            chargeFx.transform.position = pos;
            t.position = pos;
            chargeFx.transform.rotation = party.leader.transform.rotation;
        }
    }
}
