/*
 * Shows a dialog with input locked, then turns the selected player toward lookObject before
 * handing control back. The turn happens after the dialog closes but before input returns, so the
 * player regains control already facing the object.
 */
using System.Collections;
using UnityEngine;

public class Event_World_3_Level_5_Window : GameEventObject
{
    private const string Dialog = "Dialog_World_3_Level_5_Window";

    public GameObject lookObject;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog));

        var playerAli = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
        playerAli.transform.LookAtPlanar(lookObject.transform.position);

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
    }
}
