/*
 * A skill component whose init and frame methods are all empty.
 */
using UnityEngine;

public class SkillBigBullet : SkillBase {
    public override void InitNormal() {

    }
    public override void InitExtra() {

    }

    void Start() {
    }
    void Update() {
    }
}
