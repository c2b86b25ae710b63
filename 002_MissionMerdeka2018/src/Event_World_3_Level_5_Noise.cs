/*
 * Shows one dialog with the control UI and player input disabled. Both are restored only after the
 * ShowDialog coroutine has finished.
 */
using System.Collections;
using UnityEngine;

public class Event_World_3_Level_5_Noise : GameEventObject
{
    private const string Dialog = "Dialog_World_3_Level_5_Noise";

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog));

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
    }
}
