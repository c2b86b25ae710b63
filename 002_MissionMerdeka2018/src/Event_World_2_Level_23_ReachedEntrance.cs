/*
 * Ends level 23 as a win. Input is locked and the player is made invulnerable for the half-second
 * pause before WinGame, and then the warning view is closed.
 */
using System.Collections;
using UnityEngine;

public class Event_World_2_Level_23_ReachedEntrance : GameEventObject
{
    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

        yield return new WaitForSeconds(0.5f);

        Singleton<GameManager>.instance.WinGame(true);

        Singleton<GameUIManager>.instance.warningViewController.Close();
    }
}
