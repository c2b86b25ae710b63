/*
 * Per-level settings for the combat suit; CombatSuit reads them to scale hitboxes and cap charge
 * levels.
 */
using System;
using UnityEngine;

[Serializable]
public class CombatSuitLevelStats : LevelStats
{
    public Transform hitEffectPrefab;
    public Transform blockEffectPrefab;
    public Transform attackEffectsGroupPrefab;

    public float damageMultiplier = 1f;

    public float statusAilmentDurationMultiplier = 1f;

    public int maxChargeAttackLevel = 1;
}
