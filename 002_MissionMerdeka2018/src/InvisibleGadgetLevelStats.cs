/* 
 * Class description: Stores the pre-configured level stats of Invisible gadget in each gadget level 
 */


using UnityEngine;

[System.Serializable]
public class InvisibleGadgetLevelStats: LevelStats
{
	/// <summary>
	/// Energy per real-time second while invisible.
	/// </summary>
	public float energyConsumptionRate;
}
