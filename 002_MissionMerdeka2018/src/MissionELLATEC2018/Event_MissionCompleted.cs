/*
 * Runs when every room is full: it locks the controls and the player, makes the player unable to
 * die, and shows the completion dialog. When the dialog ends it gives control back and starts the
 * ending event.
 */
using System.Collections;
using UnityEngine;

namespace MissionELLATEC2018
{
    
    public class Event_MissionCompleted : GameEventObject
    {
        private const string DialogName = "Dialog_MissionELLATEC2018_MissionCompleted";
        public GameEventObject event_Ending;

        public override IEnumerator Play()
        {
            GameEventUtil.ToggleControlUI(false);

            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

            // infiniteHp is not reset here, so it stays on through the ending.
            Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogName));

            GameEventUtil.ToggleControlUI(true);

            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

            event_Ending.PlayEvent();
        }
    }
}
