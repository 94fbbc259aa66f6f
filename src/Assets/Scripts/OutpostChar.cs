/*
 * A turret-only character for an outpost: it never moves and turns only its turret, in the
 * horizontal plane. Attacking sets fireTimer to a 0.5-second delay, while idle, move and reset
 * clear it to 0. Start makes the kanameishi renderer the visibility target and sets a 1-second
 * attack time.
 */
using UnityEngine;

public class OutpostChar : BattleChar
{
    const float FIRE_DELAY = 0.5f;
    const float FIRE_DURATION = 1.0f;

    protected override Vector3 TurretPosition {
        get { return new Vector3(0f, 1.25f, 0f); }
    }

    public Renderer kanameishi;
    
    public override bool isMoving {
        get { return false; }
    }
    
    public override void RotateTo(Vector3 direction)
    {
        // Flattens the direction so that the turret turns only around the vertical axis.
        direction.y = 0;
        FaceTurret(direction.normalized);
    }

    public override void ResetState()
    {
        fireTimer = 0f;
        StopTurret();
        ClearBullet();
    }

    public override void Idle()
    {
        fireTimer = 0f;
        StopTurret();
    }

    public override void Move()
    {
        fireTimer = 0f;
        StopTurret();
    }

    public override float Attack()
    {
        fireTimer = FIRE_DELAY;
        StopTurret();
        return base.Attack();
    }
        
    // Use this for initialization
    void Start()
    {
        SetVisibilityCheckTarget(kanameishi);
        
        attackTime = FIRE_DURATION;
    
        ResetState();
    }
}
