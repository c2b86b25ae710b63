/*
 * Scripted rescue: with control UI and player control off, the camera pans to the moving platform,
 * the trap barrier opens and a dialog plays. The platform is then activated and allowed to move,
 * the camera returns to the selected player, and the level is won.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Event_World_3_Level_1_TrapSwitchActivated : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_3_Level_1_Rescued";

    public EnergyMovingPlatform movingPlatform;
    public Transform movingPlatformFocusPoint;
    public GameObject trapBarrier;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);
        yield return new WaitForSeconds(1);

        yield return StartCoroutine(GameEventUtil.CameraFocusAt(movingPlatformFocusPoint, 1));

        trapBarrier.SetActive(false);
        yield return new WaitForSeconds(1);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        yield return new WaitForSeconds(0.5f);

        // Set only after the dialog closes and a half-second pause, so the platform moves while
        // the camera is still on it.
        movingPlatform.isActivated = true;
        movingPlatform.canMove = true;

        yield return new WaitForSeconds(2);

        GameEventUtil.CameraTargetSelectedPlayer();

        yield return new WaitForSeconds(1);

        GameManager.instance.WinGame(true);
    }
}
