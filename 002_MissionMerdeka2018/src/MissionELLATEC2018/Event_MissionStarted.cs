/*
 * Runs at mission start: it locks the controls and the player while the opening dialog shows, then
 * gives control back. After that it fires readyToStartedEvent for scene listeners and starts the
 * objective tutorial, in that order.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace MissionELLATEC2018
{
    
    public class Event_MissionStarted : GameEventObject
    {
        private const string DialogName = "Dialog_MissionELLATEC2018_MissionStarted";
        private const string TutorialName = "Tutorial MissionELLATECObjective";

        public UnityEvent readyToStartedEvent;

        public override IEnumerator Play()
        {
            GameEventUtil.ToggleControlUI(false);

            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogName));

            GameEventUtil.ToggleControlUI(true);

            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

            // This fires only after control is restored, and before the tutorial starts.
            if (readyToStartedEvent != null)
                readyToStartedEvent.Invoke();

            GenericGameEventPlayer.PlayTutorialEvent(TutorialName);
        }
    }
}
