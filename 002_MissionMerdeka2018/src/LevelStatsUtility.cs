/*
 * Picks the stats entry for a one-based level, clamped to the array. Level 0 gives the first
 * entry, and level 7 with 5 entries gives the last.
 */
using System;
using UnityEngine;

/// <summary>
/// Base class for a statistic.
/// </summary>
public partial class LevelStats
{

}

public static class LevelStatsUtility
{
    public static T GetCurrentStats<T>(T[] statsList, int level) where T : LevelStats
    {
        int index = level - 1;
        index = Mathf.Clamp(index, 0, statsList.Length - 1);
        return statsList[index];
    }
}
