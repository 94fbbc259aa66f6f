/*
 * Draws one party's floating status panel and moves it to follow that party on screen each frame.
 * SetActor must run first: it stores the party, sets the colours and face icons, closes gaps in
 * the skill-gauge row and records the two border slots. LateUpdate then redraws everything from
 * the party's state: visibility, the target arrow, the HP, ex and over-time gauges, the gauge and
 * icon colours, the skill gauges, and the panel's position and scale. SwitchLeaderChar swaps the
 * two borders between the saved slots, and isSelected sets the gauge highlight and the panel's
 * depth.
 */
using UnityEngine;
using System.Linq;

public class PartyHP : IndicatorHolder.Node {
    static readonly Vector3 SKILL_GAUGE_OFFSET = Vector3.left * 40;
    static readonly Color GAUGE_COLOR = new Color(0.5f, 0.1f, 0.1f, 1f);
    static readonly Color HOT_COLOR = new Color(0, 0.58f, 0, 0.43f);
    static readonly Color DOT_COLOR = new Color(0.35f, 0, 0.58f, 0.43f);
    /// <summary>
    /// Saved local position and scale of one border, so the borders can trade places later.
    /// </summary>
    struct PosScale {
        public Vector3 localPosition;
        public Vector3 localScale;
    }


    public NumberDisplay partyNo;
    public NumberDisplay number;
    public GameObject specaTargetArrow;
    public Renderer specaTargetArrowRenderer;
    public Renderer[] icon = new Renderer[2];
    public Renderer[] border = new Renderer[2];
    public GameObject hpGaugeObj;
    public Gauge hpGauge;
    public Gauge exGauge;
    public Gauge hpOverlap;

    public GameObject meleeGaugeObj;
    public MeshFilter meleeGauge;
    public GameObject dashGaugeObj;
    public MeshFilter dashGauge;
    public GameObject laserGaugeObj;
    public MeshFilter laserGauge;

    /// <summary>
    /// Cached panel position, worked out at the end of each LateUpdate.
    /// </summary>
    public override Vector3 actualPos {
        get {
            return actualPos_;
        }
    }
    public bool isSelected {
        get { return isSelected_; }
        // The setter restores the team colour at once when the panel is deselected. LateUpdate
        // also sets the gauge colour every frame.
        set {
            isSelected_ = value;
            if (!isSelected_) {
                hpGaugeObj.renderer.material.color = teamColor;
            }
        }
    }

    Vector3 actualPos_;
    bool isSelected_ = false;
    PartyBehaviour party;
    Color teamColor;
    SmoothFollowCamera followCamera;
    Renderer[] renderers;
    SkillMelee melee;
    SkillScatteringBullet scatter;
    SkillDash dash;
    SkillLaser laser;
    /// <summary>
    /// Index i holds the slot that border i now sits in. It is null until SetActor runs.
    /// </summary>
    PosScale[] ph;

    public void SetActor(PartyBehaviour party) {
        this.party = party;
        // The team colour is looked up with teamID offset by two, not with the raw team ID.
        teamColor = BattleActor.GetTeamColor(party.teamID + 2);
        gameObject.name = party.name + " HP";

        // The stored party number starts at zero, so one is added before it is shown.
        partyNo.Value = party.partyID + 1;
        hpGaugeObj.renderer.material.color = teamColor;
        number.renderer.material.color = new Color(0.5f, 0.2f, 0, 1);

        if (party.leaderStatus.faceIcon != null) {
            icon[0].material.mainTexture = party.leaderStatus.faceIcon[1];
        }
        if (party.fellowStatus.faceIcon != null) {
            icon[1].material.mainTexture = party.fellowStatus.faceIcon[1];
        }

        // Each missing skill hides its gauge and moves every gauge to its right 40 units left in
        // world space. With no melee and no dash, the laser gauge moves 80 units and takes the
        // melee slot.
        melee = party.GetComponent<SkillMelee>();
        if (melee == null) {
            meleeGaugeObj.SetActiveRecursively(false);
            dashGaugeObj.transform.position += SKILL_GAUGE_OFFSET;
            laserGaugeObj.transform.position += SKILL_GAUGE_OFFSET;
        }
        dash = party.GetComponent<SkillDash>();
        if (dash == null) {
            dashGaugeObj.SetActiveRecursively(false);
            laserGaugeObj.transform.position += SKILL_GAUGE_OFFSET;
        }
        laser = party.GetComponent<SkillLaser>();
        if (laser == null) {
            laserGaugeObj.SetActiveRecursively(false);
        }

        // The starting border slots are recorded here, so SwitchLeaderChar needs SetActor to have
        // run first.
        ph = new PosScale[2];
        for (int i = 0; i < 2; i++) {
            Transform t = border[i].transform;
            ph[i].localPosition = t.localPosition;
            ph[i].localScale = t.localScale;
        }
    }
    /// <summary>
    /// Each border moves to the other border's slot. An active border is tweened over 0.2 s, and an
    /// inactive one is placed there at once. The ph entries are then swapped so that ph[i] again
    /// describes border i.
    /// </summary>
    public void SwitchLeaderChar() {
        for (int i = 0; i < 2; i++) {
            if (border[i].gameObject.active) {
                GameObject go = border[i].transform.gameObject;
                iTween.MoveTo(go, iTween.Hash("islocal", true, "position", ph[1 - i].localPosition, "easetype", iTween.EaseType.easeInOutBack, "time", 0.2f));
                iTween.ScaleTo(go, iTween.Hash("scale", ph[1 - i].localScale, "easetype", iTween.EaseType.easeInOutBack, "time", 0.2f));
            } else {
                border[i].transform.localPosition = ph[1 - i].localPosition;
                border[i].transform.localScale = ph[1 - i].localScale;
            }
        }
        PosScale t = ph[0];
        ph[0] = ph[1];
        ph[1] = t;
    }

    /// <summary>
    /// Moves the top edge of the gauge quad (vertices 2 and 3) from y -0.45 at rate 0 to 0.45 at
    /// rate 1, with UV y going from 0.05 to 0.95. For example, rate 0.5 puts the edge at y 0 and UV
    /// 0.5.
    /// </summary>
    void SetSkillGauge(MeshFilter gauge, float rate) {
        Mesh mesh = gauge.mesh;
        Vector3[] vs = mesh.vertices;
        vs[2].y = vs[3].y = -0.45f + rate * 0.9f;
        Vector2[] us = mesh.uv;
        us[2].y = us[3].y = 0.05f + rate * 0.9f;
        mesh.vertices = vs;
        mesh.uv = us;
        gauge.mesh = mesh;
        // A full gauge pulses: shine swings between 0.1 and 0.3, and it brightens only green and
        // blue while red stays at 0.5.
        if (rate >= 1f) {
            float shine = 0.2f + Mathf.Sin(BattleTime.time * 20) * 0.1f;
            gauge.renderer.material.color = new Color(0.5f, GAUGE_COLOR.g + shine, GAUGE_COLOR.b + shine, 1);
        } else {
            gauge.renderer.material.color = GAUGE_COLOR;
        }
    }

    void Start() {
        followCamera = Camera.main.GetComponent<SmoothFollowCamera>();
        // Only renderers that are enabled at Start are cached. LateUpdate switches visibility on
        // this list alone.
        renderers = GetComponentsInChildren<MeshRenderer>().Where(r => r.enabled).ToArray();
        exGauge.ForceZero();
    }
    void LateUpdate() {
        // The panel is hidden while the leader is inactive, or while an enemy party is cloaked.
        bool visible = party.leader.active && (party.isMyTeam || !party.isCloaked);
        foreach (Renderer r in renderers) {
            if (r) {
                r.enabled = visible;
            }
        }

        if (visible) {
            SpecaTargetState sts = party.GetComponent<SpecaTargetState>();
            if (sts && sts.caster != null) {
                // Despite its name, cos is |sin(2πt)|, a pulse from 0 to 1 that repeats every half
                // second.
                float cos = Mathf.Abs(Mathf.Sin(BattleTime.time * Mathf.PI * 2));
                Transform child = specaTargetArrow.transform.GetChild(0);
                if (BattleTime.isPaused) {
                    child.rotation = Quaternion.Euler(0, 0, 180);
                } else {
                    // While not paused, the arrow spins 360 degrees per second around y. While
                    // paused, it is frozen upright and flipped.
                    child.rotation = Quaternion.Euler(0, BattleTime.time * 360, 180);
                }
                // The arrow bobs up to 0.3 above its rest height only when the caster's speca is
                // ready and the game is not paused.
                if (BattleTime.isPaused || !sts.caster.specaIsReady) {
                    child.localPosition = new Vector3(0, 1, 0);
                } else {
                    child.localPosition = new Vector3(0, 1f + 0.3f * cos, 0);
                }

                Color c = Color.white;
                // For a same-team caster, red and blue follow the pulse, so the arrow goes from
                // green (pulse 0) to white (pulse 1). For an enemy caster, green and blue follow
                // it, going from red to white.
                if (sts.caster.teamID == party.teamID) {
                    if (BattleTime.isPaused || !sts.caster.specaIsReady) {
                        c.b = c.r = 0;
                    } else {
                        c.b = c.r = cos;
                    }
                } else {
                    if (BattleTime.isPaused || !sts.caster.specaIsReady) {
                        c.b = c.g = 0;
                    } else {
                        c.b = c.g = cos;
                    }
                }
                specaTargetArrowRenderer.material.color = c;
                specaTargetArrow.SetActiveRecursively(true);
            } else {
                specaTargetArrow.SetActiveRecursively(false);
            }
        }

        // While the party is dead, the number shows the respawn countdown and the HP gauge fills
        // as it runs out. With repopInterval 10 and timeToRepop 4, the gauge reads 0.6.
        if (visible && party.isDead) {
            number.renderer.enabled = true;
            number.Value = party.timeToRepop;
            // Dividing by the panel's x scale keeps the number the same size after the panel is
            // scaled at the end of this method.
            Vector3 v = new Vector3(1f / transform.localScale.x, 1f / transform.localScale.x, 1);
            number.transform.localScale = v;
            hpGauge.Value = 1 - party.timeToRepop / party.status.repopInterval;
            exGauge.Value = 0;
        } else if (party.isInSkima) {
            BuffEffect[] buffs = party.GetComponents<BuffEffect>();
            foreach (BuffEffect buff in buffs) {
                if (buff.type == BuffEffect.Type.Kamikakushi) {
                    number.renderer.enabled = true;
                    number.Value = buff.timeRemain;
                    Vector3 v = new Vector3(1f / transform.localScale.x, 1f / transform.localScale.x, 1);
                    number.transform.localScale = v;
                    break;
                }
            }
        } else {
            number.renderer.enabled = false;
            // HP above full spills into the ex gauge. A ratio of 1.3 gives an HP gauge of 1 and an
            // ex gauge of 0.3.
            hpOverlap.Value = hpGauge.Value = Mathf.Clamp01(party.currentHPRatio);
            exGauge.Value = Mathf.Clamp01(party.currentHPRatio - 1);

            // ot is the net over-time amount: the sum of heal amounts minus the sum of damage
            // amounts.
            float ot = 0f;
            BuffEffect[] buffs = party.GetComponents<BuffEffect>();
            foreach (BuffEffect buff in buffs) {
                if (buff.type == BuffEffect.Type.DamageOverTime) {
                    ot -= buff.amount;
                } else if (buff.type == BuffEffect.Type.HealOverTime) {
                    ot += buff.amount;
                }
            }
            if (ot != 0) {
                hpOverlap.renderer.enabled = true;
                // The sign of ot picks the tint and the direction the texture scrolls, and |ot|
                // sets the scroll speed. Damage 4 plus heal 1 gives ot -3: purple tint, texture
                // scale -1.5, offset moving 0.3 per second.
                hpOverlap.renderer.material.SetColor("_TintColor", ot > 0 ? HOT_COLOR : DOT_COLOR);
                hpOverlap.renderer.material.SetTextureScale("_MainTex", new Vector2(Mathf.Sign(ot) * 1.5f, 1));
                hpOverlap.renderer.material.SetTextureOffset("_MainTex", new Vector2(BattleTime.time * Mathf.Abs(ot) * 0.1f, 0));
            } else {
                hpOverlap.renderer.enabled = false;
            }
        }

        // The selected highlight shows only in bird view. Otherwise a dead party's gauge is gray
        // and a living one has the team colour.
        if (isSelected_ && followCamera.isBirdViewMode) {
            Color c = teamColor;
            float shine = Mathf.Sin(BattleTime.time * 20) * 0.1f + 0.2f;
            c.r += shine;
            c.g += shine;
            c.b += shine;
            hpGaugeObj.renderer.material.color = c;
        } else if (party.isDead) {
            hpGaugeObj.renderer.material.color = Color.gray;
        } else {
            hpGaugeObj.renderer.material.color = teamColor;
        }

        // Icon tint and borders appear only in bird view while the leader is active: green in
        // Skima, black when dead, white otherwise.
        if (followCamera.isBirdViewMode && party.leader.active) {
            if (party.isInSkima) {
                icon[0].material.color = new Color(0, 0.5f, 0, 1);
                icon[1].material.color = new Color(0, 0.5f, 0, 1);
            } else if (party.isDead) {
                icon[0].material.color = Color.black;
                icon[1].material.color = Color.black;
            } else {
                icon[0].material.color = Color.white;
                icon[1].material.color = Color.white;
            }
            border[0].gameObject.SetActiveRecursively(true);
            border[1].gameObject.SetActiveRecursively(true);
        } else {
            border[0].gameObject.SetActiveRecursively(false);
            border[1].gameObject.SetActiveRecursively(false);
        }

        if (melee) {
            SetSkillGauge(meleeGauge, melee.rate);
        }
        if (dash) {
            SetSkillGauge(dashGauge, dash.rate);
        }
        if (laser) {
            SetSkillGauge(laserGauge, laser.rate);
        }

        // The height is fixed at 2 before projecting. The viewport point is then centred on a
        // 1024×768 plane, so viewport (0.75, 0.5) becomes (256, 0).
        Vector3 screenPosition = party.position1;
        screenPosition.y = 2;
        screenPosition = followCamera.camera.WorldToViewportPoint(screenPosition);
        screenPosition.x = (-0.5f + screenPosition.x) * 1024;
        screenPosition.y = (-0.5f + screenPosition.y) * 768;
        // A selected panel gets depth -100 and others get 0.
        screenPosition.z = isSelected_ ? -100 : 0;
        actualPos_ = screenPosition;

        if (followCamera.isBirdViewMode) {
            actualPos_ += Vector3.up * 8;
            transform.localScale = Vector3.one * 0.5f;
        } else {
            // Outside bird view, the scale shrinks with camera distance and is kept between 0.5
            // and 1. A distance of 15 gives 0.667, and a distance of 5 gives 2, which is clamped
            // to 1.
            transform.localScale = Vector3.one * Mathf.Clamp(10 / followCamera.distance, 0.5f, 1);
        }
    }
}
