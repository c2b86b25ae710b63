/*
 * Replaces a controllable owner's energy cost multiplier with energyCostMultiplier, 0.25 by
 * default, for as long as the effect is held, and writes the saved value back on removal.
 */
using UnityEngine;

/// <summary>
/// Lowers the energy spent by a controllable owner; other owners are left unchanged.
/// </summary>
public class StatusEffect_EnergyUltraSaver : PowerBoostStatusEffect
{
    private float originalEnergyCostMultiplier;

    public float energyCostMultiplier = 0.25f;

    public override void OnAdded()
    {
        base.OnAdded();

        // The as cast yields null for an owner that is not a ControllableEntity, so both methods
        // skip it and nothing is saved or restored.
        ControllableEntity owner = effectController.owner as ControllableEntity;
        if (owner != null)
        {
            originalEnergyCostMultiplier = owner.energyCostMultiplier;
            owner.energyCostMultiplier = energyCostMultiplier;
        }
    }

    public override void OnRemoved()
    {
        base.OnRemoved();

        ControllableEntity owner = effectController.owner as ControllableEntity;
        if (owner != null)
        {
            owner.energyCostMultiplier = originalEnergyCostMultiplier;
        }
    }
}
