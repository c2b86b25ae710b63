/* 
 * Class description: Stores the pre-configured level stats of Force Barrier in each gadget level 
 */


using UnityEngine;

[System.Serializable]
public class ForceBarrierGadgetLevelStats: LevelStats
{
	/// <summary>
	/// Energy drained per second while the barrier is held.
	/// </summary>
	public float energyConsumptionRate;
}
