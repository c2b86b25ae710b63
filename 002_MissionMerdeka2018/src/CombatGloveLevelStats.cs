/*
 * Per-level settings for a glove weapon: hit and block effects, hit count, damage multiplier.
 */
using System;
using UnityEngine;

[Serializable]
public class CombatGloveLevelStats : LevelStats
{
    public Transform hitEffectPrefab;
    public Transform blockEffectPrefab;

    public int maxHitCount = 1;
    public float damageMultiplier = 1f;
}
