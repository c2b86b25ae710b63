/*
 * Turns off revive on game over and starts an 80-second countdown whose countdownFinishedEvent is
 * set to "GameOverEvent". The event ends at once and leaves the timer object running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GadgetDashPawsTrialStartedEvent : GameEventObject
{
	public override IEnumerator Play()
	{
        GameManager.instance.canReviveWhenGameOver = false;

		LevelCountdownTimerController timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
		timer.duration = 80f;
		timer.countdownFinishedEvent = "GameOverEvent";

		yield break;
	}
}
