/*
 * Plays a scripted ambush as a coroutine. With input locked, it shows dialogs while the camera
 * moves from Ali to Alicia, closes the hall doors and switches on the enemy wave spawner. Control
 * then returns to the selected player while Ali's trapped behaviour runs, and the coroutine waits
 * for every wave to be cleared. Afterwards it opens the trap and colosseum doors and sets Alicia's
 * infiniteHp. Under locked input it plays a closing dialog, swaps Ali's trapped behaviour for
 * Alicia's follow behaviour, and hands control to Alicia.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MissionMerdeka
{
    public class MissionMerdekaEvent_Ambush : GameEventObject
    {
        /// <summary>
        /// These are the keys of the dialogs that GameEventUtil.ShowDialog shows, in this order.
        /// </summary>
        const string DialogMissionMerdeka_TrapDoorSwitchTriggered = "Dialog_MissionMerdeka_AliciaTriggeredSwitch";
        const string DialogMissionMerdeka_TrapNotOpenAfterSwitchTriggered = "Dialog_MissionMerdeka_TrapNotOpenAfterSwitchTriggered";
        const string DialogMissionMerdeka_EnemiesAppear = "Dialog_MissionMerdeka_EnemiesAppear";
        const string DialogMissionMerdeka_EnemiesCleared = "Dialog_MissionMerdeka_EnemiesCleared";

        public NPCPlayerBehaviour_AliTrapped npcBehavior_AliTrapped;
        public NPCPlayerBehaviour_Seek npcPlayerBehaviour_AliciaFollow;
        public EnemyWavesSpawner enemyWavesSpawner;
        public GameObject enemyViewBlocker;
        public Door trapDoor;
        public Door hallDoor_Left;
        public Door hallDoor_Right;
        public Door colosseumBridgeEntranceDoor;
        public Door colosseumEntranceDoor;


        public override IEnumerator Play()
        {
            GameEventUtil.ToggleControlUI(false);
            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogMissionMerdeka_TrapDoorSwitchTriggered));

            PlayerEntity playerAli = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Ali);

            // The camera target stays cleared through both Focus moves and is set to Alicia only
            // after the second one, so nothing is followed in between.
            Singleton<MainCameraController>.instance.SetTarget(null);
            yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(playerAli.transform.position));
            yield return new WaitForSeconds(1);

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogMissionMerdeka_TrapNotOpenAfterSwitchTriggered));

            // The hall doors close and the wave spawner and view blocker switch on before the
            // EnemiesAppear dialog.
            hallDoor_Left.isOpened = false;
            hallDoor_Right.isOpened = false;
            enemyWavesSpawner.gameObject.SetActive(true);
            enemyViewBlocker.SetActive(true);

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogMissionMerdeka_EnemiesAppear));
            PlayerEntity playerAlicia = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Alicia);
            yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(playerAlicia.transform.position));
            Singleton<MainCameraController>.instance.SetTarget(playerAlicia.transform);
            // The blocker is switched off only after the camera has moved to Alicia and taken her
            // as its target.
            enemyViewBlocker.SetActive(false);

            GameEventUtil.ToggleControlUI(true);
            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

            // The agent, here Ali's character controller, is assigned before Activate.
            npcBehavior_AliTrapped.agent = playerAli.playerCharacterController;
            npcBehavior_AliTrapped.Activate();

            // This is polled once per frame with no timeout, so the event stays here until the
            // spawner reports all waves cleared.
            while (!enemyWavesSpawner.isAllWavesCleared)
            {
                yield return null;
            }

            trapDoor.isOpened = true;
            colosseumBridgeEntranceDoor.isOpened = true;
            colosseumEntranceDoor.isOpened = true;
            playerAlicia.infiniteHp = true;

            // During this one second the selected player still has control.
            yield return new WaitForSeconds(1);

            GameEventUtil.ToggleControlUI(false);
            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogMissionMerdeka_EnemiesCleared));

            // Enable npc follow behavior
            npcBehavior_AliTrapped.Deactivate();
            // Alicia's controller is the agent and Ali's transform is the target it follows.
            npcPlayerBehaviour_AliciaFollow.agent = playerAlicia.playerCharacterController;
            npcPlayerBehaviour_AliciaFollow.target = playerAli.transform;
            npcPlayerBehaviour_AliciaFollow.Activate();

            // Give player control to alicia
            GameEventUtil.TogglePlayerControllability(playerAlicia, true);
            GameEventUtil.ToggleControlUI(true);
        }
    }
}
