/*
 * Starts the level 23 escape and is played when that level's intro ends. With input locked, it
 * turns the power terminal's door switch off and waits half a second. It then shows the warning
 * view, returns control and opens the entrance door.
 */
using System.Collections;
using UnityEngine;

public class Event_World_2_Level_23_Escape : GameEventObject
{
    public ReactorPowerTerminal powerTerminal;
    public Door entranceDoor;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        // Reset terminal.
        powerTerminal.doorSwitch.isOn = false;

        yield return new WaitForSeconds(0.5f);

        Singleton<GameUIManager>.instance.warningViewController.Show();

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

        entranceDoor.isOpened = true;
    }
}
