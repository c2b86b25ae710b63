/*
 * Plays the closing scene: it locks player input and hides the control UI, waits a second, shows
 * one dialog, waits another second and then calls WinGame(true).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndGame_ThanosDeath : GameEventObject
{
    const string Dialog = "Dialog_ThanosDeath";

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(PlayerCharactersManager.instance.selectedPlayer, false);

        yield return new WaitForSeconds(1);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog));

        yield return new WaitForSeconds(1);

        GameManager.instance.WinGame(true);
    }
}
