/*
 * Counts itself into the panel's total on Start and into its destroyed count when OnKilled is
 * called.
 */
using UnityEngine;

namespace MissionMerdeka2018
{
	public class GoldEnemyTag : MonoBehaviour
	{
		private void Start ()
		{
			UIViewSingleton<GoldEnemyPanelController>.instance.totalEnemyCount++;
		}

		public void OnKilled ()
		{
			UIViewSingleton<GoldEnemyPanelController>.instance.destroyedEnemyCount++;
		}
	}
}
