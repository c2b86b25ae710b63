/*
 * Holds the total and destroyed counts of gold enemies. Assigning either count rewrites the text
 * with the format; by default 3 destroyed of 5 reads "3/5".
 */
using UnityEngine;
using UnityEngine.UI;

namespace MissionMerdeka2018
{
	public class GoldEnemyPanelController : UIViewSingleton<GoldEnemyPanelController>
	{
		public string enemyCountStringFormat = "{0}/{1}";
		public Text textEnemyCount;

		private int _totalEnemyCount;
		private int _destroyedEnemyCount;

		public int totalEnemyCount
		{
			get { return _totalEnemyCount; }
			set
			{
				_totalEnemyCount = value;
				UpdateEnemyCountDisplay();
			}
		}

		public int destroyedEnemyCount
		{
			get { return _destroyedEnemyCount; }
			set
			{
				_destroyedEnemyCount = value;
				UpdateEnemyCountDisplay();
			}
		}

		private void UpdateEnemyCountDisplay ()
		{
			textEnemyCount.text = string.Format(enemyCountStringFormat, destroyedEnemyCount, totalEnemyCount);
		}
	}
}
