/*
 * Drives a player character's animation, rotation and turret, and tracks a speca timer that the
 * owner starts or cancels. ResetSpecaTimer and CancelSpecaTimer set the timer, Update advances it,
 * and specaTimerRatio reports its progress. The state methods cross-fade clips and reset fireTimer
 * and the turret, and Attack also queues a return to the wait clip.
 */
using UnityEngine;

public class PlayerChar : BattleChar {
    protected override Vector3 TurretPosition {
        get {
            return new Vector3(-0.2f, 0, 0.75f);
        }
    }
    public float specaTimerRatio {
        get {
            // A maximum of zero means the timer was cancelled or never started, and this counts as
            // complete (1). A negative maximum reads as 0.
            if (specaTimerMax == 0f) {
                return 1f;
            } else if (specaTimerMax < 0f) {
                return 0f;
            } else {
                return specaTimerCur / specaTimerMax;
            }
        }
    }
    float specaTimerMax;
    float specaTimerCur;
    public void ResetSpecaTimer(float duration) {
        specaTimerCur = 0;
        // Adds 0.2 s to the duration. Passing 1.8 gives a maximum of 2, so the ratio is 0.5 after
        // one second.
        specaTimerMax = duration + 0.2f;
    }
    public void CancelSpecaTimer() {
        specaTimerCur = 0;
        specaTimerMax = 0;
    }

    private const float FIRE_DELAY = 0.5f;
    /// <summary>
    /// 1080 degrees per second.
    /// </summary>
    private const float ROTATION_PER_SEC = 18f * 60;
    private const float ANIMATION_FADE_LENGTH = 0.1f;

    public override bool isMoving {
        get { return animation.IsPlaying("move"); }
    }

    public override void RotateTo(Vector3 direction) {
        // Skips the turn while time is stopped, and skips a zero direction, which has no look
        // rotation.
        if (BattleTime.deltaTime == 0f) {
            return;
        }
        if (direction == Vector3.zero) {
            return;
        }
        Quaternion dest = Quaternion.LookRotation(direction, Vector3.up);
        // The parent transform is turned, not this one, and the turret is then aimed along the new
        // forward.
        Quaternion cur = transform.parent.transform.rotation;
        Quaternion rot = Quaternion.RotateTowards(cur, dest, ROTATION_PER_SEC * BattleTime.deltaTime);
        transform.parent.transform.rotation = rot;
        FaceTurret(rot * Vector3.forward);
    }

    public override void ResetState() {
        animation.Play("wait", PlayMode.StopAll);
        // Starts at a random point in the wait clip, and Sample applies that pose at once.
        animation["wait"].time = Random.Range(0f, 1f);
        animation.Sample();
        fireTimer = 0f;
        StopTurret();
        ClearBullet();
    }
    public override void Idle() {
        animation.CrossFade("wait", ANIMATION_FADE_LENGTH);
        fireTimer = 0f;
        StopTurret();
    }
    public override void Move() {
        animation.CrossFade("move", ANIMATION_FADE_LENGTH);
        fireTimer = 0f;
        StopTurret();
    }
    public override float Attack() {
        animation.CrossFade("atack1", ANIMATION_FADE_LENGTH);
        // Queues the wait clip so it plays after the attack clip finishes. fireTimer is set to 0.5
        // s.
        animation.CrossFadeQueued("wait", ANIMATION_FADE_LENGTH);
        fireTimer = FIRE_DELAY;
        StopTurret();
        return base.Attack();
    }
    void Start() {
        // attackTime comes from the length of the attack clip.
        attackTime = animation["atack1"].length;
        ResetState();
    }
    protected override void Update() {
        base.Update();
        // The timer stops at its maximum, and it does not advance at all while the maximum is
        // zero.
        if (specaTimerCur < specaTimerMax) {
            specaTimerCur = Mathf.Min(specaTimerCur + BattleTime.deltaTime, specaTimerMax);
        }
    }
}
