/*
 * Turns on the home base's iron wall object and initializes it with the variant flag.
 */
using UnityEngine;

public class SkillIronWall : SkillBase {
    public override void InitNormal() {
        isEx = false;
        party.home.ironwall.gameObject.SetActiveRecursively(true);
        party.home.ironwall.Initialize(isEx);
    }
    public override void InitExtra() {
        isEx = true;
        party.home.ironwall.gameObject.SetActiveRecursively(true);
        party.home.ironwall.Initialize(isEx);
    }
}
