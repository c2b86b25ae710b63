/*
 * Plays the mission ending. It marks the game won, shows the game-win view set to skip the level
 * result and close itself, then hides the level and player once that view is up. It shows the
 * ending panel, grants a reward chosen by the rank WinLoseCounter worked out, and loads the level
 * selection scene. Each view is awaited until Shown before the next step.
 */
using System.Collections;
using UnityEngine;

namespace MissionELLATEC2018
{
    
    public class Event_Ending : GameEventObject
    {
        public Reward rewardRank1;
        public Reward rewardRank2;
        public Reward rewardRank3;
        public ViewController endingOverlay;

        public ViewController endingPanelController;

        public WinLoseCounter winLoseCounter;

        public GameObject level;

        public override IEnumerator Play()
        {
            // The overlay is optional and is shown first, before WinGame.
            if (endingOverlay != null)
                endingOverlay.Show();

            Singleton<GameManager>.instance.WinGame(false);

            GameWinViewController viewControllers = Singleton<GameUIManager>.instance.gameWinView as GameWinViewController;

            // These flags are set before Show is called, so the view opens with them already in
            // place.
            viewControllers.showLevelResultView = false;

            viewControllers.autoClose = true;

            viewControllers.Show();

            while (viewControllers.viewState != ViewState.Shown)
                yield return null;

            level.SetActive(false);
            Singleton<PlayerCharactersManager>.instance.selectedPlayer.gameObject.SetActive(false);

            endingPanelController.Show();

            while (endingPanelController.viewState != ViewState.Shown)
                yield return null;

            yield return StartCoroutine(GiveRewards());

            GameSceneManager.GoToScene("LevelSelection", false);
        }

        /// <summary>
        /// Rank 1 gives rewardRank1, rank 2 gives rewardRank2, and any other value gives
        /// rewardRank3. That includes 3 and the 0 rewardRank holds before a win.
        /// </summary>
        private IEnumerator GiveRewards()
        {
            var rank = winLoseCounter.rewardRank;

            var reward = rewardRank3;

            if (rank == 1) reward = rewardRank1;

            else if (rank == 2) reward = rewardRank2;

            RewardManager.GiveReward(reward);

            RewardPanelController.instance.Show(reward);

            while (RewardPanelController.instance.viewState != ViewState.Shown)
            {
                yield return null;
            }
        }
    }
}
