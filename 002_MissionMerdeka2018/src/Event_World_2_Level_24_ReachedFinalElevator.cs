/*
 * Ends level 24 as a win once the final elevator is reached. The player is frozen and
 * invulnerable, the elevator starts after half a second, and WinGame follows two seconds after
 * that.
 */
using System.Collections;
using UnityEngine;

public class Event_World_2_Level_24_ReachedFinalElevator : GameEventObject
{
    public EnergyMovingElevator elevator;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

        yield return new WaitForSeconds(0.5f);

        elevator.StartElevator();
        elevator.shouldStopEffectOnReachedEnd = false;

        yield return new WaitForSeconds(2f);

        Singleton<GameManager>.instance.WinGame(true);
    }
}
