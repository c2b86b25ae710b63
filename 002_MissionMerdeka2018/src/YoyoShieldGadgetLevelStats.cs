/* 
 * Class description: Stores the pre-configured level stats of YoyoShield in each gadget level 
 */

using UnityEngine;

[System.Serializable]
public class YoyoShieldGadgetLevelStats: LevelStats
{
	/// <summary>
	/// Energy drained per second while the shield is active.
	/// </summary>
	public float energyConsumptionRate;
}
