/* 
 * Description: Level stats to control stats of Dash gadget in each level
 */

using UnityEngine;

[System.Serializable]
public class DashGadgetLevelStats: LevelStats
{
	/// <summary>
	/// Settings for a single dash at one gadget level.
	/// </summary>
	public float dashDuration;
	public float energyCost;
	public int dashDamage;
	public float illusionaryDuration;
}
