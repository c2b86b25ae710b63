/*
 * Replaces the owner's speed multiplier with speedMultiplier, 1.5 by default, while the effect is
 * held; OnRemoved writes back the value read in OnAdded.
 */
using UnityEngine;

public class StatusEffect_SpeedBoost : PowerBoostStatusEffect
{
    private float originalSpeedMultiplier;

    public float speedMultiplier = 1.5f;

    public override void OnAdded()
    {
        base.OnAdded();

        originalSpeedMultiplier = effectController.owner.speedMultiplier;
        effectController.owner.speedMultiplier = speedMultiplier;
    }

    public override void OnRemoved()
    {
        base.OnRemoved();

        effectController.owner.speedMultiplier = originalSpeedMultiplier;
    }
}
