/* 
 * Class description: Stores the pre-configured level stats of Iris in each gadget level 
 */


using UnityEngine;

[System.Serializable]
public class IrisGadgetLevelStats: LevelStats
{
	/// <summary>
	/// Energy per real-time second while slow motion is active.
	/// </summary>
	public float energyConsumptionRate;
}
