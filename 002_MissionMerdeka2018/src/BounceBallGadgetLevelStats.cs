/* 
 * Class description: Stores the pre-configured level stats of Bounce Ball in each gadget level 
 */

using UnityEngine;

[System.Serializable]
public class BounceBallGadgetLevelStats: LevelStats
{
	/// <summary>
	/// Prefab used for the Bounce Ball at this level.
	/// </summary>
	public BounceBall bounceBallPrefab;
}
