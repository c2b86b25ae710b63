using System;
using UnityEngine;

/// <summary>
/// Level range and price curve of one upgradable stat. The value at a level grows from a base
/// value by a factor and a fixed step for each level above baseLevel.
/// </summary>
[Serializable]
public class UpgradeInfo
{
    public int baseLevel = 1;
    public int limit = 1;
    public int baseCost;
    public int costIncrement;
    public float costMultiplier = 1f;

    public int GetCostForLevel(int level)
    {
        return GetCostForLevel(level, baseCost);
    }

    /// <summary>
    /// Levels at or below baseLevel give the base value itself.
    /// </summary>
    public int GetCostForLevel(int level, int baseValue)
    {
        int steps = Mathf.Max(0, level - baseLevel);
        return Mathf.RoundToInt(baseValue * Mathf.Pow(costMultiplier, steps)) + costIncrement * steps;
    }
}
