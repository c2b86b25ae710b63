/* 
 * Class description: Store level stats of landmine in each level
 */

using UnityEngine;

[System.Serializable]
public class LandmineGadgetLevelStats: LevelStats
{
	/// <summary>
	/// Each level can spawn a different mine prefab.
	/// </summary>
	public Landmine landminePrefab;
	public float energyCost = 5;
}
