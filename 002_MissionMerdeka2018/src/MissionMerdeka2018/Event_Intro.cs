/*
 * After the base start, hides the virtual pad and player panel. When the intro ends, it plays the
 * scene's Event_Prologue if one is found.
 */
using UnityEngine;

namespace MissionMerdeka2018
{
	public class Event_Intro : LevelIntroEvent
	{
		protected override void Start()
		{
			base.Start();

			VirtualPadController.instance.ToggleActive(false);
			PlayerPanelController.instance.ToggleActive(false);
		}

		public override void OnEventEnded()
		{
			base.OnEventEnded();

			var prologueEvent = FindObjectOfType<Event_Prologue>();
			if (prologueEvent != null)
			{
				GameEventManager.instance.PlayEvent(prologueEvent, false);
			}
		}
	}
}
