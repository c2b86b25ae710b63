/*
 * Runs the boss fight. With input locked, it shows the warnings, switches to the boss music,
 * activates the boss with its component disabled and focuses the camera on it. Alicia stops
 * following, moves to her standby point and the colosseum door closes, and then a tween sequence
 * carries the camera into its standby pose before the encounter dialog. After that the boss and
 * Alicia's boss behaviour are enabled, control returns, and the camera follows the selected player
 * with Alicia and the boss locked on. When the boss is gone, both players get infiniteHp, a dialog
 * plays and the ending event starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace MissionMerdeka
{
    public class MissionMerdekaEvent_FinalTrial : GameEventObject
    {
        const string DialogMissionMerdeka_EncounterEnemyBoss = "Dialog_MissionMerdeka_EncounterEnemyBoss";
        const string DialogMissionMerdeka_EnemyBossDestroyed = "Dialog_MissionMerdeka_EnemyBossDestroyed";

        /// <summary>
        /// This event is played through GameEventManager once the boss is gone and the last dialog
        /// has closed.
        /// </summary>
        public GameEventObject endingEventObject;
        public BackgroundMusicController backgroundMusicController;

        public AudioClip bossBattleMusic;
        public EnemyCodeAssaultWalker targetEnemy;
        public Transform aliciaStandbyPoint;
        public Transform cameraStandbyPoint;
        public Vector3 cameraAnglesInBattle;
        /// <summary>
        /// The camera distance the transition tweens to, followed by the durations of the distance
        /// tween and of the move and rotate tweens.
        /// </summary>
        public float cameraDistance = 22;
        public float cameraDistanceTweenDuration = 3;
        public float cameraTransformTweenDuration = 3;

        public NPCPlayerBehaviour_Seek npcPlayerBehaviour_AliciaFollow;
        public NPCPlayerBehaviour_AliciaAgainstCodeAssaultWalker npcPlayerBehaviour_AliciaAgainstBoss;

        public Door colosseumEntranceDoor;

        public ViewController bossWarningViewController;
        public override IEnumerator Play()
        {
            GameEventUtil.ToggleControlUI(false);
            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);
            PlayerEntity playerAli = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Ali);
            PlayerEntity playerAlicia = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Alicia);

            bossWarningViewController.Show();
            Singleton<GameUIManager>.instance.warningViewController.Show();

            backgroundMusicController.musicClip = bossBattleMusic;
            AudioManager.CrossFadeMusic(bossBattleMusic);

            targetEnemy.gameObject.SetActive(true);
            // The boss object is active but its component is disabled, so it is present during the
            // intro and enabled only after the encounter dialog.
            targetEnemy.enabled = false;
            Singleton<MainCameraController>.instance.SetTarget(null);
            yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(targetEnemy.transform.position, 1.5f));

            npcPlayerBehaviour_AliciaFollow.Deactivate();
            playerAlicia.transform.position = aliciaStandbyPoint.position;
            playerAlicia.transform.rotation = aliciaStandbyPoint.rotation;
            colosseumEntranceDoor.isOpened = false;

            // Camera Transition
            Sequence cameraTransitionSequence = DOTween.Sequence();
            MainCameraController mainCamera = Singleton<MainCameraController>.instance;

            // All three tweens are inserted at time 0 so they run together, and the sequence ends
            // after the longer duration, 3 s with the defaults.
            cameraTransitionSequence.Insert(0, DOTween.To(() => mainCamera.distance, (float x) =>
            {
                mainCamera.distance = x;
            }, cameraDistance, cameraDistanceTweenDuration));
            cameraTransitionSequence.Insert(0, mainCamera.transform.DOMove(cameraStandbyPoint.position, cameraTransformTweenDuration));
            cameraTransitionSequence.Insert(0, mainCamera.transform.DORotate(cameraStandbyPoint.eulerAngles, cameraTransformTweenDuration));

            yield return cameraTransitionSequence.WaitForCompletion();

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogMissionMerdeka_EncounterEnemyBoss));

            Singleton<GameUIManager>.instance.warningViewController.Close();

            targetEnemy.enabled = true;
            npcPlayerBehaviour_AliciaAgainstBoss.Activate();

            // Control is enabled for Alicia and then also for whichever player is selected.
            GameEventUtil.TogglePlayerControllability(playerAlicia, true);
            GameEventUtil.ToggleControlUI(true);


            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
            Singleton<MainCameraController>.instance.SetTarget(Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform);
            Singleton<MainCameraController>.instance.AddLockedOnTarget(playerAlicia.transform, playerAlicia.gameObject);
            Singleton<MainCameraController>.instance.AddLockedOnTarget(targetEnemy.transform, targetEnemy.gameObject);
            // This 0.5 s rotation is not awaited, so it runs while play has already resumed.
            mainCamera.transform.DORotate(cameraAnglesInBattle, 0.5f);

            // The null check uses Unity's overloaded comparison, so the loop also ends when the
            // boss object has been destroyed, not only when isDestroyed is set.
            while (targetEnemy != null && !targetEnemy.isDestroyed)
            {
                yield return null;
            }

            yield return new WaitForSeconds(1);

            GameEventUtil.ToggleControlUI(false);
            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

            // Both players get infiniteHp once the fight is over, before the closing dialog.
            playerAli.infiniteHp = true;
            playerAlicia.infiniteHp = true;

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogMissionMerdeka_EnemyBossDestroyed));

            Singleton<GameEventManager>.instance.PlayEvent(endingEventObject);
        }
    }
}
