/*
 * Runs the ending. It shows an overlay, then the win view with no level result and auto close,
 * then the ending panel, waiting frame by frame until each reports showed. It then grants one
 * reward, waits for the reward panel to show and loads the LevelSelection scene.
 */
using UnityEngine;
using System.Collections;

namespace MissionMerdeka
{
    public class MissionMerdekaEvent_Ending : GameEventObject
    {
        public Reward perfectReward;
        public Reward alternativePerfectReward;
        public Reward standardReward;
        public Reward alternativeStandardReward;

        public ViewController endingOverlay;
        public MissionMerdekaEndingPanelController endingPanelController;

        public override IEnumerator Play()
        {
            endingOverlay.Show();
            GameWinViewController gameWinViewController = Singleton<GameUIManager>.instance.gameWinView as GameWinViewController;
            gameWinViewController.showLevelResultView = false;
            gameWinViewController.autoClose = true;
            gameWinViewController.Show();
            while (gameWinViewController.viewState != ViewState.showed)
            {
                yield return null;
            }

            endingPanelController.Show();
            while (endingPanelController.viewState != ViewState.showed)
            {
                yield return null;
            }

            yield return StartCoroutine(GiveRewards());

            GameSceneManager.GoToScene("LevelSelection");
        }

        IEnumerator GiveRewards()
        {
            // With collectedMATABadgeCount at or above totalMATABadgeCount, the choice is
            // perfectReward if not owned, else standardReward if not owned, else
            // alternativePerfectReward. Otherwise it is standardReward if not owned, else
            // alternativeStandardReward. For example, all badges with perfectReward owned and
            // standardReward not owned gives standardReward.
            Reward reward = alternativeStandardReward;
            if (Singleton<SimulationLevelManager>.instance.collectedMATABadgeCount >= Singleton<SimulationLevelManager>.instance.totalMATABadgeCount)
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
            else
            {
                if (!GameDataManager.gameData.playerInventory.ContainsItem(standardReward.id))
                {
                    reward = standardReward;
                }
                else
                {
                    reward = alternativeStandardReward;
                }
            }

            RewardManager.GiveReward(reward);
            RewardPanelController.instance.Show(reward);
            // This waits only until the panel is showed, not closed, so the scene change follows
            // as soon as the panel appears.
            while (RewardPanelController.instance.viewState != ViewState.showed)
            {
                yield return null;
            }
        }
    }
}
