/* 
 * Class description: Stores the pre-configured level stats of Projectile in each gadget level 
 */


using UnityEngine;

[System.Serializable]
public class ProjectileGadgetLevelStats: LevelStats
{
	/// <summary>
	/// Prefab and energy charged per shot at this level.
	/// </summary>
	public Projectile projectilePrefab;
	public float energyCost = 5;
}
