/*
 * Shows the first DailyRewardPanelController found in the scene, but only when the saved game data
 * says a daily reward can be claimed; if the scene has no such panel, nothing is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardEvent : GameEventObject
{
	public override IEnumerator Play()
	{
		if (!GameDataManager.gameData.CanClaimDailyReward())
		{
			yield break;
		}

		DailyRewardPanelController dailyRewardPanelController = GameObject.FindObjectOfType<DailyRewardPanelController>();
        if (dailyRewardPanelController != null)
        {
		    dailyRewardPanelController.Show();
        }
	}
}
