/*
 * Sets the owner's attack, defense and speed multipliers to 2, 2 and 1.5 by default while the
 * effect is held, and saves each old value first so that OnRemoved can write all three back. The
 * values replace the owner's current ones rather than scaling them, so a multiplier of 1 would
 * leave the stat at its normal value.
 */
using UnityEngine;

public class StatusEffect_TrinityBoost : PowerBoostStatusEffect
{
    private float originalAttackMultiplier;
    private float originalDefenseMultiplier;
    private float originalSpeedMultiplier;

    public float attackMultiplier = 2f;

    public float defenseMultiplier = 2f;

    public float speedMultiplier = 1.5f;

    public override void OnAdded()
    {
        base.OnAdded();

        originalAttackMultiplier = effectController.owner.attackMultiplier;
        effectController.owner.attackMultiplier = attackMultiplier;
        originalDefenseMultiplier = effectController.owner.defenseMultiplier;
        effectController.owner.defenseMultiplier = defenseMultiplier;
        originalSpeedMultiplier = effectController.owner.speedMultiplier;
        effectController.owner.speedMultiplier = speedMultiplier;
    }

    public override void OnRemoved()
    {
        base.OnRemoved();

        effectController.owner.attackMultiplier = originalAttackMultiplier;
        effectController.owner.defenseMultiplier = originalDefenseMultiplier;
        effectController.owner.speedMultiplier = originalSpeedMultiplier;
    }
}
