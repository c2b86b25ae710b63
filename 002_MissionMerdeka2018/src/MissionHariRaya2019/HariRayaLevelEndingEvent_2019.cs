/*
 * Plays the 2019 mission ending. Two wake dialogs play with the player still in control; then the
 * HUD, virtual pad, player panel, camera follow and player control are switched off before a third
 * dialog. It then hides the level and player, waits for the ending panel to become Visible, and
 * grants one reward picked from green-packet progress and inventory. Finally it loads
 * LevelSelection. Each step is a nested coroutine, so each finishes before the next begins.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace MissionHariRaya2019
{
    public class HariRayaLevelEndingEvent_2019 : GameEventObject
    {
        const string Dialog_WakeOne = "Dialog_MissionRaya2019_Wake1";
        const string Dialog_WakeTwo = "Dialog_MissionRaya2019_Wake2";
        const string Dialog_WakeThree = "Dialog_MissionRaya2019_Wake3";
        const string Dialog_LevelEnding = "Dialog_MissionRaya2018_MissionCompleted";

        public GameObject level;
        public UIViewController endingPanelController;
        public Reward perfectReward;
        public Reward alternativePerfectReward;
        public Reward standardReward;
        public Reward alternativeStandardReward;

        public override IEnumerator Play()
        {
            // The waits of 1, 3, 3 and 1 seconds use WaitForSeconds, which runs on scaled time, so
            // they freeze while Time.timeScale is 0.
            yield return new WaitForSeconds(1f);

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog_WakeOne));

            yield return new WaitForSeconds(3f);

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog_WakeTwo));

            yield return new WaitForSeconds(3f);

            // Controls stay live through the first two dialogs and are shut off only here, just
            // before the third.
            Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);
            Singleton<VirtualPadController>.instance.ToggleActive(false);


            Singleton<PlayerPanelController>.instance.ToggleActive(false);

            // Disabling MainCameraController stops its per-frame updates before the level and
            // player are hidden.
            Singleton<MainCameraController>.instance.enabled = false;

            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);


            yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog_WakeThree));

            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(TransitionOutLevel());

            yield return StartCoroutine(ShowEndingPanel());

            yield return StartCoroutine(GiveRewards());

            GameSceneManager.GoToScene("LevelSelection", false);
        }

        bool IsAnimStateCompleted(Animator animator, int stateHash)
        {
            AnimatorStateInfo currentStateInfo = animator.GetCurrentAnimatorStateInfo(0);
            return currentStateInfo.shortNameHash == stateHash &&
                   currentStateInfo.normalizedTime >= 1.0f;
        }

        IEnumerator TransitionOutLevel()
        {
            Transform cameraTransform = Singleton<MainCameraController>.instance.transform;
            // SetParent(null) moves the camera to the scene root, so deactivating level below
            // cannot take the camera down with it.
            cameraTransform.SetParent(null);

            level.SetActive(false);

            Singleton<PlayerCharactersManager>.instance.selectedPlayer.gameObject.SetActive(false);
            yield return null;
        }

        IEnumerator ShowEndingPanel()
        {
            // Returns only after the panel has reported Showing and then Visible, in that order.
            endingPanelController.Show();

            while (endingPanelController.viewState != ViewState.Showing)
            {
                yield return null;
            }

            while (endingPanelController.viewState != ViewState.Visible)
            {
                yield return null;
            }
        }

        IEnumerator GiveRewards()
        {
            // On a perfect run (collected >= total), the choice is perfectReward if not owned,
            // else standardReward if not owned, else alternativePerfectReward. Otherwise it is
            // standardReward if not owned, else alternativeStandardReward. Example: 9 of 10
            // packets with standard owned gives alternativeStandardReward.
            Reward reward = alternativeStandardReward;
            if (Singleton<RayaLevelManager>.instance.collectedGreenPacketCount >= Singleton<RayaLevelManager>.instance.totalGreenPacketCount)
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

            // The reward is granted before the panel shows, so a replay sees the item in the
            // inventory and moves on to the alternative reward.
            RewardManager.GiveReward(reward);
            RewardPanelController.instance.Show(reward);

            // Play waits here for the reward panel to become Visible before changing scene.
            while (RewardPanelController.instance.viewState != ViewState.Visible)
            {
                yield return null;
            }
        }
    } 
}
