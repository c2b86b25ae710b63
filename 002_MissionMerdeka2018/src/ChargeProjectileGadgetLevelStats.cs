/* 
 * Class description: Stores the pre-configured level stats of Charge Projectile in each gadget level 
 */


using UnityEngine;

[System.Serializable]
public class ChargeProjectileGadgetLevelStats: LevelStats
{
	/// <summary>
	/// Energy is charged once per shot using this level's cost.
	/// </summary>
	public Projectile projectilePrefab;
	public float energyCost = 5;
}
