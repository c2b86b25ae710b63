/*
 * Ends the level with a win. Input is locked, a dialog is shown with a one-second pause before and
 * after it, and control is restored before WinGame is called.
 */
using System.Collections;
using UnityEngine;

public class Event_World_3_Level_8_Win : GameEventObject
{
    private const string Dialog = "Dialog_World_3_Level_8_Win";

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return new WaitForSeconds(1);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog));

        yield return new WaitForSeconds(1);

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

        Singleton<GameManager>.instance.WinGame(true);
    }
}
