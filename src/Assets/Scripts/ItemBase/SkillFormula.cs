/*
 * Skill that only records whether the extra variant was chosen.
 */
using UnityEngine;

public class SkillFormula : SkillBase {
    public override void InitNormal() {
        isEx = false;
    }
    public override void InitExtra() {
        isEx = true;
    }
}
