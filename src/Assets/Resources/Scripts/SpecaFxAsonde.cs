/*
 * Keeps this effect on the target each late update and turns it, flat on the ground plane, toward
 * the caster. Once the target is null, the effect destroys itself.
 */
using UnityEngine;

/// <summary>
/// 「遊んでくれる？」で挑発された相手に付いて回り、術者の方を向くエフェクト
/// 挑発のバフが終わるとBuffEffectが破棄する
/// </summary>
public class SpecaFxAsonde : MonoBehaviour
{
    private PartyBehaviour caster;
    private PartyBehaviour target;

    public void Setup(PartyBehaviour caster, PartyBehaviour target)
    {
        this.caster = caster;
        this.target = target;
        // Called at once so the effect is placed and turned in the same frame it is set up.
        LateUpdate();
    }

    void LateUpdate()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = target.position1;
        if (caster != null)
        {
            Vector3 direction = caster.position1 - target.position1;
            direction.y = 0.0f;
            // A caster straight above or on the target gives a zero direction, which would be no
            // use to LookRotation, so the last rotation stays.
            if (direction != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(direction);
            }
        }
    }
}
