/*
 * After a one-second pause, shows the trap dialog with input locked and then returns control. 0.2
 * seconds later it activates the alert-enemies trigger object, so the alert comes only after the
 * player can move again.
 */
using System.Collections;
using UnityEngine;

public class Event_World_3_Level_8_Trap : GameEventObject
{
    private const string Dialog = "Dialog_World_3_Level_8_Trap";

    public AlertEnemies alertEnemiesTrigger;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return new WaitForSeconds(1);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog));

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

        yield return new WaitForSeconds(0.2f);
        alertEnemiesTrigger.gameObject.SetActive(true);
    }
}
