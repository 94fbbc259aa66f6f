/*
 * Dash skill with a cooldown. The timer is empty while the party is dashing and refills
 * afterwards, capped at dashTimer. FireActionSkill dashes only when the timer is full, over the
 * cover range plus a bonus. The init methods start the timer full, and rate feeds the skill gauge.
 */
using UnityEngine;

public class SkillDash : SkillBase {
    float dashTimer;
    float timer;
    float rangeBonus;
    float speed;

    public float rate {
        get {
            return timer / dashTimer;
        }
    }

    void Update() {
        if (party.isDashing) {
            timer = 0;
        } else {
            timer = Mathf.Min(timer + BattleTime.deltaTime, dashTimer);
        }
    }

    public bool FireActionSkill() {
        if (timer < dashTimer) {
            return false;
        } else {
            // The result of party.Dash is passed back to the caller.
            return party.Dash(party.status.coverRange + rangeBonus, speed);
        }
    }

    public override void InitNormal() {
        isEx = false;
        // Normal: 18 s cooldown, no range bonus, speed 14. The extra variant uses 12 s, +2 range
        // and speed 18.
        dashTimer = timer = 18;
        rangeBonus = 0;
        speed = 14;
    }
    public override void InitExtra() {
        isEx = true;
        dashTimer = timer = 12;
        rangeBonus = 2;
        speed = 18;
    }
}
