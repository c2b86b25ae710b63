/*
 * Hides the control UI and waits for the ceremony system dialog coroutine. It then starts the
 * ceremony opening event without waiting for it.
 */
using System.Collections;
using UnityEngine;

namespace MissionMerdeka2018
{
	public class Event_StadiumSystemActivated : GameEventObject
	{
		public GameEventObject event_CeremonyOpening;

		public override IEnumerator Play ()
		{
			GameEventUtil.ToggleControlUI(false);

			yield return StartCoroutine(GameEventUtil.ShowDialog(this, "Dialog_MissionMerdeka2018_CeremonySystemActivated"));

			event_CeremonyOpening.PlayEvent();
		}
	}
}
