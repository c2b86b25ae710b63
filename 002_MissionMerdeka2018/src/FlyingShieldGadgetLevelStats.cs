/* 
 * Class description: Stores the pre-configured level stats of FlyingShield in each gadget level 
 */

using UnityEngine;

[System.Serializable]
public class FlyingShieldGadgetLevelStats: LevelStats
{
	/// <summary>
	/// Shield prefab and the energy charged for it at this level.
	/// </summary>
	public FlyingShield flyingShieldPrefab;
	public float energyCost = 5;
}
