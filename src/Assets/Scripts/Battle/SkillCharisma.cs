/*
 * Once at startup, waits frame by frame until a GameManager exists, then adds speca power to the
 * party's team: 0.5 for the normal variant, 1.25 for the extra variant.
 */
using UnityEngine;
using System.Collections;

public class SkillCharisma : SkillBase {
    float amount;

    public override void InitNormal() {
        isEx = false;
        amount = 0.5f;
    }
    public override void InitExtra() {
        isEx = true;
        amount = 1.25f;
    }

    IEnumerator Start() {
        GameManager gman;
        do {
            yield return null;
            gman = FindObjectOfType(typeof(GameManager)) as GameManager;
        } while (gman == null);
        gman.AddSpecaPower(party.teamID, amount);
    }
}
