/*
 * Scripts the first fight with Trez as one timed coroutine. Each phase locks the controls and UI,
 * shows a dialog, then hands control back and enables Trez for a fixed time. Between phases it
 * turns enemy drop zones on and off by activating their GameObjects, and it ends with
 * enemyDropZone2 and enemyDropZoneGood2 left active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndGame_FirstEncounter : GameEventObject
{
    const string DialogPart1 = "Dialog_FirstEncounter_1";
    const string DialogPart2 = "Dialog_FirstEncounter_2";
    const string DialogPart3 = "Dialog_FirstEncounter_3";

    public EnemyDropZone enemyDropZone;
    public EnemyDropZone enemyDropZone2;
    public EnemyDropZone enemyDropZoneGood;
    public EnemyDropZone enemyDropZoneGood2;
    public EnemyBoss_Trez trez;

    public override IEnumerator Play()
    {
        // The player read here is turned toward Trez, flagged and followed by the camera; the
        // controllability calls re-read selectedPlayer each time.
        PlayerEntity playerMika = PlayerCharactersManager.instance.selectedPlayer;

        yield return new WaitForSeconds(0.5f);

        GameEventUtil.DisplayExclamationIcon(playerMika);

        yield return new WaitForSeconds(1f);

        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        playerMika.transform.LookAtPlanar(trez.transform.position);

        MainCameraController.instance.SetTarget(trez.transform);

        // Waiting on the ShowDialog coroutine keeps the camera on Trez until the dialog returns.
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart1));

        MainCameraController.instance.SetTarget(playerMika.transform);

        yield return new WaitForSeconds(0.5f);

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);

        // A disabled Unity component gets no Update calls, so Trez is paused during each dialog
        // and active for the 15-second fighting phases.
        trez.enabled = true;

        yield return new WaitForSeconds(15);

        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);
        trez.enabled = false;

        yield return new WaitForSeconds(1);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart2));

        enemyDropZone.gameObject.SetActive(true);
        trez.enabled = true;

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);

        enemyDropZone.gameObject.SetActive(true);
        yield return new WaitForSeconds(15);

        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);
        trez.enabled = false;

        yield return new WaitForSeconds(1);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart3));



        // The first zone is swapped for enemyDropZoneGood, which stays on for 4 seconds before
        // enemyDropZone2 replaces it. Eight seconds later enemyDropZoneGood2 starts, and the
        // coroutine ends without turning any of these zones off.
        enemyDropZone.gameObject.SetActive(false);
        enemyDropZoneGood.gameObject.SetActive(true);
        trez.enabled = true;

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, true);

        yield return new WaitForSeconds(4f);

        enemyDropZone2.gameObject.SetActive(true);
        enemyDropZoneGood.gameObject.SetActive(false);

        yield return new WaitForSeconds(8f);

        enemyDropZoneGood2.gameObject.SetActive(true);
    }
}
