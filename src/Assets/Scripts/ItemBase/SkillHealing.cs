/*
 * Heals the party once per second of counted time. Time counts only while the party is idle, or
 * always for the extra variant, and nothing happens while an enemy is in range or while the party
 * is dead or frozen. Healing is applied as negative damage.
 */
using UnityEngine;

public class SkillHealing : SkillBase {
    float timer = 0f;
    PartyBehaviour[] allies;

    public override void InitNormal() {
        isEx = false;
    }
    public override void InitExtra() {
        isEx = true;
    }

    void Start() {
        timer = 0;
    }
    void Update() {
        if (party.nearestEnemyInRange != null || !party.isAlive || party.isFreezing) {
            return;
        }
        if (party.isIdle || isEx) {
            timer += BattleTime.deltaTime;
        }
        if (timer >= 1f) {
            // Subtracting one second, rather than resetting to zero, keeps the leftover time.
            timer -= 1f;
            if (party.currentHPRatio < 1f) {
                party.isHealing = true;
                // The extra variant while idle heals 10 and also heals 5 to each other ally party
                // inside cover range. Otherwise the heal is 5.
                int amount = (isEx && party.isIdle) ? 10 : 5;
                party.DoDamage(null, -amount, false, false);
                if (isEx && party.isIdle) {
                    amount = 5;
                    foreach (var p in party.otherAllyParty) {
                        if ((party.position1 - p.position1).sqrMagnitude < party.status.coverRangeSqr) {
                            p.DoDamage(null, -amount, false, false);
                        }
                    }
                }
            }
        }
    }
}
