using UnityEngine;

// The data that describes state of CatWeapon at a certain upgrade level.
[System.Serializable]
public class CatWeaponLevelStats : LevelStats
{
    /// <summary>
    /// Chosen per upgrade level by LevelStatsUtility.GetCurrentStats.
    /// </summary>
    public CatScratch scratchPrefab; // The prefab to spawn when a scratch attack is performed in-game
}
