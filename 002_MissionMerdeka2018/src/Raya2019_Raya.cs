/*
 * Takes away control UI and player input, waits one second, plays the Raya dialog, and gives
 * control back once the dialog coroutine finishes.
 */
using System.Collections;
using UnityEngine;

public class Raya2019_Raya : GameEventObject
{
    const string Dialog = "Dialog_MissionRaya2019_Raya";

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        // This is a scaled-time wait, so it does not advance while Time.timeScale is 0.
        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog));

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
    }
}
