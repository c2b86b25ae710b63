/*
 * On add, the owner's current attack multiplier is saved and set to attackMultiplier, which is 2
 * by default. On removal, the saved value is restored.
 */
using UnityEngine;

public class StatusEffect_AttackBoostL : PowerBoostStatusEffect
{
    private float originalAttackMultiplier;

    public float attackMultiplier = 2f;

    public override void OnAdded()
    {
        base.OnAdded();

        // The saved value is the one OnRemoved restores.
        originalAttackMultiplier = effectController.owner.attackMultiplier;
        effectController.owner.attackMultiplier = attackMultiplier;
    }

    public override void OnRemoved()
    {
        base.OnRemoved();

        effectController.owner.attackMultiplier = originalAttackMultiplier;
    }
}
