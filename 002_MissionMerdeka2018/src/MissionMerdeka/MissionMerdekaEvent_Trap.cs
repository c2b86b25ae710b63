/*
 * Hands control from the selected player to Alicia. It locks the HUD, pad and player panel,
 * disables the selected player's control, sets its infiniteHp and shows a warning for two seconds.
 * It then closes the trap door, opens the hall doors and plays a dialog. Alicia is activated with
 * her control off and three gadgets equipped, the camera focuses on her for her debut dialog, and
 * she jumps forward. Once she drops to a height of 2, she replaces the selected player, the enemy
 * area and switch doors open, and the HUD is restored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MissionMerdeka
{
    public class MissionMerdekaEvent_Trap : GameEventObject
    {
        const string DialogMissionMerdeka_AliTrapped = "Dialog_MissionMerdeka_AliTrapped";
        const string DialogMissionMerdeka_AliciaDebut = "Dialog_MissionMerdeka_AliciaDebut";

        public Door trapDoor;
        public Door hallDoor_Left;
        public Door hallDoor_Right;
        public GameObject enemyArea;
        public Door switchAreaDoorA;
        public Door switchAreaDoorB;
        /// <summary>
        /// This object is activated by Play and only added to the player list after her jump.
        /// </summary>
        public PlayerEntity playerAlicia;

        public override IEnumerator Play()
        {
            Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);
            Singleton<VirtualPadController>.instance.ToggleActive(false);
            Singleton<PlayerPanelController>.instance.ToggleActive(false);
            TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);
            Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

            Singleton<GameUIManager>.instance.warningViewController.Show();
            yield return new WaitForSeconds(2);
            Singleton<GameUIManager>.instance.warningViewController.Close();

            trapDoor.isOpened = false;
            hallDoor_Left.isOpened = true;
            hallDoor_Right.isOpened = true;

            yield return StartCoroutine(ShowDialog(DialogMissionMerdeka_AliTrapped));

            yield return new WaitForSeconds(0.5f);

            playerAlicia.gameObject.SetActive(true);
            TogglePlayerControllability(playerAlicia, false);
            InitializePlayerAlicia();

            // The camera follows no target while it focuses on Alicia, and takes her as its target
            // only after her dialog.
            Singleton<MainCameraController>.instance.SetTarget(null);
            yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(playerAlicia.transform.position, 1.5f));

            yield return StartCoroutine(ShowDialog(DialogMissionMerdeka_AliciaDebut));
            Singleton<MainCameraController>.instance.SetTarget(playerAlicia.transform);
            // A jump of 5 and a forward force of 10 launch her. The loop below then polls each
            // frame, with no timeout, until her y position is 2 or lower.
            playerAlicia.playerCharacterController.Jump(5);
            playerAlicia.playerCharacterController.AddForce(playerAlicia.transform.forward * 10);

            while (playerAlicia.transform.position.y > 2)
            {
                yield return null;
            }

            // The selected player is read before Alicia is added, so the player removed is the
            // previous one.
            Singleton<PlayerCharactersManager>.instance.RemovePlayer(Singleton<PlayerCharactersManager>.instance.selectedPlayer);
            Singleton<PlayerCharactersManager>.instance.AddPlayer(playerAlicia);
            Singleton<PlayerCharactersManager>.instance.SwitchPlayer(playerAlicia);
            enemyArea.SetActive(true);
            switchAreaDoorA.isOpened = true;
            switchAreaDoorB.isOpened = true;

            Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
            Singleton<VirtualPadController>.instance.ToggleActive(true);
            Singleton<PlayerPanelController>.instance.ToggleActive(true);
        }

        /// <summary>
        /// This local helper sets or clears canControl on the character controller and enables or
        /// disables the action controller together.
        /// </summary>
        void TogglePlayerControllability(PlayerEntity playerEntity, bool canControl)
        {
            playerEntity.playerCharacterController.canControl = canControl;
            playerEntity.playerActionController.enabled = canControl;
        }

        /// <summary>
        /// Unlike the cutscene's wait on isFinished, this waits on the panel's WaitForClosed
        /// coroutine.
        /// </summary>
        IEnumerator ShowDialog(string dialog)
        {
            Singleton<GameUIManager>.instance.dialogPanelController.Show(dialog);
            // Waits for the dialog to close, whether it is still showing or already showed; a missing dialog stays hidden.
            if (Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Hidden)
            {
                yield return StartCoroutine(Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed());
            }
        }

        /// <summary>
        /// Temporarily unlocks three gadgets and then equips them in slots 0, 1 and 2.
        /// </summary>
        void InitializePlayerAlicia()
        {
            GadgetMenuController.AddTemporaryUnlockedGadget(GadgetId.LightningBall);
            GadgetMenuController.AddTemporaryUnlockedGadget(GadgetId.FireBomb);
            GadgetMenuController.AddTemporaryUnlockedGadget(GadgetId.DashBootsTypeII);

            playerAlicia.playerActionController.EquipGadget(GadgetId.LightningBall, 0);
            playerAlicia.playerActionController.EquipGadget(GadgetId.FireBomb, 1);
            playerAlicia.playerActionController.EquipGadget(GadgetId.DashBootsTypeII, 2);
        }
    }
}
