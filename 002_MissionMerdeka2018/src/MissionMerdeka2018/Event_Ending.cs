/*
 * Runs the closing sequence. It shows the ending panels, plays the epilogue dialog once the ending
 * panel has started, and marks the game won. The win view is then shown with auto close and
 * without the level result. After one reward is granted it loads level selection.
 */
using System.Collections;
using UnityEngine;

namespace MissionMerdeka2018
{
	public class Event_Ending : GameEventObject
	{
		public Reward perfectReward;
		public Reward alternativePerfectReward;
		public Reward standardReward;
		public Reward alternativeStandardReward;

		public ViewController endingOverlay;
		public ViewController endingPanelController;
		public GoldEnemyPanelController goldEnemyPanelController;

		public override IEnumerator Play ()
		{
			if (endingOverlay != null)
			{
				endingOverlay.Show();
			}

			endingPanelController.Show();
			while (endingPanelController.viewState != ViewState.Started)
			{
				yield return null;
			}

			yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_Epilogue"));

			GameManager.instance.WinGame();

			var gameWinView = GameUIManager.instance.gameWinView as GameWinViewController;
			gameWinView.showLevelResultView = false;
			gameWinView.autoClose = true;
			gameWinView.Show();
			while (gameWinView.viewState != ViewState.Started)
			{
				yield return null;
			}

			yield return StartCoroutine(GiveRewards());

			GameSceneManager.GoToScene("LevelSelection");
		}

		private IEnumerator GiveRewards ()
		{
			// The reward rests on gold enemies and inventory. If all were destroyed, the perfect
			// reward is given if unowned, else the standard, else the alternative perfect. If not
			// all were destroyed, the standard reward is given if unowned, else the alternative
			// standard.
			var reward = alternativeStandardReward;

			if (goldEnemyPanelController.destroyedEnemyCount >= goldEnemyPanelController.totalEnemyCount)
			{
				if (!GameDataManager.gameData.playerInventory.ContainsItem(perfectReward.id))
				{
					reward = perfectReward;
				}
				else if (!GameDataManager.gameData.playerInventory.ContainsItem(standardReward.id))
				{
					reward = standardReward;
				}
				else
				{
					reward = alternativePerfectReward;
				}
			}
			else if (!GameDataManager.gameData.playerInventory.ContainsItem(standardReward.id))
			{
				reward = standardReward;
			}
			else
			{
				reward = alternativeStandardReward;
			}

			RewardManager.GiveReward(reward);
			RewardPanelController.instance.Show(reward);
			while (RewardPanelController.instance.viewState != ViewState.Started)
			{
				yield return null;
			}
		}
	}
}
