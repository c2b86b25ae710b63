/*
 * Replaces the owner's defense multiplier with defenseMultiplier, 2 by default, while the effect
 * is held; OnRemoved writes back the value read in OnAdded.
 */
using UnityEngine;

public class StatusEffect_DefenseBoost : PowerBoostStatusEffect
{
    private float originalDefenseMultiplier;

    public float defenseMultiplier = 2f;

    public override void OnAdded()
    {
        base.OnAdded();

        originalDefenseMultiplier = effectController.owner.defenseMultiplier;
        effectController.owner.defenseMultiplier = defenseMultiplier;
    }

    public override void OnRemoved()
    {
        base.OnRemoved();

        effectController.owner.defenseMultiplier = originalDefenseMultiplier;
    }
}
