/*
 * Runs on defeat: it locks the controls and the player, makes the player unable to die, and shows
 * the failure dialog. It then gives control back and ends the game with revival turned off.
 */
using System.Collections;
using UnityEngine;

namespace MissionELLATEC2018
{
    
    public class Event_MissionFailed : GameEventObject
    {
        private const string DialogName = "Dialog_MissionELLATEC2018_MissionFailed";

        public override IEnumerator Play()
        {
            GameEventUtil.ToggleControlUI(false);

            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

            Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogName));

            GameEventUtil.ToggleControlUI(true);

            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

            // Revival is cleared before GameOver is called, so that call already sees it off.
            Singleton<GameManager>.instance.canReviveWhenGameOver = false;

            Singleton<GameManager>.instance.GameOver();
        }
    }
}
