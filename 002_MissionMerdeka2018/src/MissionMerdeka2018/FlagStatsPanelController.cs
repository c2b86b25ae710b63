/*
 * Each frame fills and colors the flag HP bar by its HP ratio. The barrier panel shows only while
 * the barrier is active with HP left, and the text shows the two ratios combined as a rounded
 * percent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MissionMerdeka2018
{
	public class FlagStatsPanelController : ViewController
	{
		public string hpPercentStringFormat = "{0} %";
		public Text textTotalHpPercent;
		public Image flagHpBar;
		public Gradient flagHpBarGradient;
		public GameObject barrierHpPanel;
		public Image barrierHpBar;
		public Entity flagEntity;
		public Entity flagBarrier;
		public GameObject warningOverlay;
		public float minHpPercentToShowWarningOverlay = 0.2f;

		private void Update ()
		{
			var hpPercent = (float)flagEntity.hp / flagEntity.hpMax;
			var totalHpPercent = hpPercent;
			flagHpBar.fillAmount = hpPercent;
			flagHpBar.color = flagHpBarGradient.Evaluate(hpPercent);

			// Below 20 percent flag HP the warning overlay is switched on, once.
			if (hpPercent < 0.2f && !warningOverlay.activeSelf)
			{
				warningOverlay.SetActive(true);
			}

			if (flagBarrier.hp > 0 && flagBarrier.gameObject.activeSelf)
			{
				if (!barrierHpPanel.activeSelf)
				{
					barrierHpPanel.SetActive(true);
				}

				var barrierHpPercent = (float)flagBarrier.hp / flagBarrier.hpMax;
				barrierHpBar.fillAmount = barrierHpPercent;
				// The text sums both ratios, so it can pass 100: a full flag plus a half barrier
				// shows "150 %".
				totalHpPercent += barrierHpPercent;
			}
			else if (barrierHpPanel.activeSelf)
			{
				barrierHpPanel.gameObject.SetActive(false);
			}

			textTotalHpPercent.text = string.Format(hpPercentStringFormat, Mathf.RoundToInt(totalHpPercent * 100f));
		}
	}
}
