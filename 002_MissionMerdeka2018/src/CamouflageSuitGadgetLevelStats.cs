/* 
 * Class description: Stores the pre-configured level stats of Camouflage Suit in each gadget level 
 */


using UnityEngine;

[System.Serializable]
public class CamouflageSuitGadgetLevelStats : LevelStats
{
	/// <summary>
	/// Default rate of 1 is applied unless a level sets its own.
	/// </summary>
	public float analyzationSpeed = 1f;
}
