/*
 * Plays the mission-completion sequence. It freezes input and camera follow, calls WinGame and
 * shows a dialog, then flies the camera onto a tower rig and waits out three rig animator states.
 * It then hides the level and player, waits for the ending panel, grants a reward chosen from
 * green-packet progress and inventory, and loads LevelSelection. Play runs each step as a nested
 * coroutine, so each finishes before the next begins. TransitionCamera parents the camera to the
 * rig and TransitionOutLevel unparents it, so that order matters.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace MissionHariRaya2018
{
    public class HariRayaLevelEndingEvent_2018 : GameEventObject
    {
        const string Dialog_PowerActivated = "Dialog_MissionRaya2018_PowerActivated";
        const string Dialog_LevelEnding = "Dialog_MissionRaya2018_MissionCompleted";

        public GameObject level;
        public Animator towerCameraRigAnimator;
        public Transform towerCameraRig;
        public Animator towerAnimator;
        public UIViewController endingPanelController;
        public Reward perfectReward;
        public Reward alternativePerfectReward;
        public Reward standardReward;
        public Reward alternativeStandardReward;


        /// <summary>
        /// Hashes are computed once per instance. ActivateTowerLighting sets this same bool on the
        /// camera rig's animator as well as the tower's, so both animator controllers are expected
        /// to define lightOn.
        /// </summary>
        readonly int TowerAnimParam_LightOn = Animator.StringToHash("lightOn");

        readonly int TowerCameraRigAnimParam_ReadyToExit = Animator.StringToHash("readyToExit");
        /// <summary>
        /// These state hashes are compared with shortNameHash, so they must match the bare state
        /// names without a layer prefix.
        /// </summary>
        readonly int TowerCameraRigAnimState_FocusTower = Animator.StringToHash("FocusTower");
        readonly int TowerCameraRigAnimState_TowerRoaming = Animator.StringToHash("TowerRoaming");
        readonly int TowerCameraRigAnimState_TowerExit = Animator.StringToHash("TowerExit");


        /// <summary>
        /// Seconds for the parallel move and rotate tweens that bring the camera onto
        /// towerCameraRig before it is parented there.
        /// </summary>
        public float cameraRigTransitionDuration = 1.0f;


        public override IEnumerator Play()
        {
            Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);
            Singleton<VirtualPadController>.instance.ToggleActive(false);

            Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerCharacterController.canControl = false;
            Singleton<PlayerPanelController>.instance.ToggleActive(false);

            // Disabling MainCameraController stops its per-frame callbacks, so it does not
            // reposition the camera while the tweens and the rig animation move it.
            Singleton<MainCameraController>.instance.enabled = false;

            Singleton<GameManager>.instance.WinGame(false);

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog_PowerActivated));

            yield return StartCoroutine(TransitionCamera());
            yield return StartCoroutine(TransitionOutLevel());

            yield return StartCoroutine(ShowEndingPanel());

            yield return StartCoroutine(GiveRewards());

            // Reached only after GiveRewards has seen the reward panel become Visible.
            GameSceneManager.GoToScene("LevelSelection", false);
        }

        IEnumerator TransitionCamera()
        {
            // Transition camera into tower position
            Transform cameraTransform = Singleton<MainCameraController>.instance.transform;

            // Both tweens are inserted at time 0, so move and rotation run together and the
            // sequence lasts cameraRigTransitionDuration. For example, at 1.0 the camera arrives
            // and aligns in one second.
            Sequence cameraMoveSequence = DOTween.Sequence();
            cameraMoveSequence.Insert(0, cameraTransform.DOMove(towerCameraRig.position, cameraRigTransitionDuration));
            cameraMoveSequence.Insert(0, cameraTransform.DORotate(towerCameraRig.eulerAngles, cameraRigTransitionDuration));
            yield return cameraMoveSequence.WaitForCompletion();

            // Attach camera to tower camera rig
            cameraTransform.SetParent(towerCameraRig);
            // The rig animator starts only after the camera is a child of the rig, so the rig's
            // first animated state already carries the camera with it.
            towerCameraRigAnimator.enabled = true;

            // Polls once per frame until FocusTower has played through. If the animator never
            // enters that state, this loop never exits.
            while (true)
            {
                if (IsAnimStateCompleted(towerCameraRigAnimator, TowerCameraRigAnimState_FocusTower))
                {
                    break;
                }
                yield return null;
            }

            // Lights come on between the FocusTower and TowerRoaming waits, and lightOn is set on
            // both animators.
            ActivateTowerLighting();
            while (true)
            {
                if (IsAnimStateCompleted(towerCameraRigAnimator, TowerCameraRigAnimState_TowerRoaming))
                {
                    break;
                }
                yield return null;
            }

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog_LevelEnding));
            // readyToExit is set only after the ending dialog closes. The loop below then waits
            // for TowerExit to finish before the level is torn down.
            towerCameraRigAnimator.SetBool(TowerCameraRigAnimParam_ReadyToExit, true);

            while (true)
            {
                if (IsAnimStateCompleted(towerCameraRigAnimator, TowerCameraRigAnimState_TowerExit))
                {
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Checks layer 0 only. normalizedTime counts loops, so a value of 1.0 means one full play
        /// of the state, and a looping state at 2.3 also passes. During a transition the current
        /// state is still the source state, so the hash test fails until the transition lands.
        /// </summary>
        bool IsAnimStateCompleted(Animator animator, int stateHash)
        {
            AnimatorStateInfo currentStateInfo = animator.GetCurrentAnimatorStateInfo(0);
            return currentStateInfo.shortNameHash == stateHash &&
                   currentStateInfo.normalizedTime >= 1.0f;
        }

        void ActivateTowerLighting()
        {
            towerAnimator.SetBool(TowerAnimParam_LightOn, true);
            towerCameraRigAnimator.SetBool(TowerAnimParam_LightOn, true);
        }

        IEnumerator TransitionOutLevel()
        {
            Transform cameraTransform = Singleton<MainCameraController>.instance.transform;
            // Detaching first matters: as a child of towerCameraRig, the camera would go inactive
            // along with level if the rig sits inside level.
            cameraTransform.SetParent(null);

            level.SetActive(false);

            // The selected player is hidden separately from level.
            Singleton<PlayerCharactersManager>.instance.selectedPlayer.gameObject.SetActive(false);
            yield return null;
        }

        IEnumerator ShowEndingPanel()
        {
            endingPanelController.Show();

            // The panel is expected to report Showing before Visible. The coroutine returns only
            // once Visible is seen after Showing.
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
            // This value is only a default, since every branch below reassigns it. Example: all
            // packets collected with perfect owned and standard not owned gives standardReward.
            // Fewer than total collected with standard owned gives alternativeStandardReward.
            Reward reward = alternativeStandardReward;
            // The >= test means a collected count above the total still counts as a perfect run.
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

            // The reward is granted before the panel shows, so a later completion sees the item in
            // the inventory and falls through to the next choice.
            RewardManager.GiveReward(reward);
            RewardPanelController.instance.Show(reward);

            while (RewardPanelController.instance.viewState != ViewState.Visible)
            {
                yield return null;
            }
        }
    } 
}
