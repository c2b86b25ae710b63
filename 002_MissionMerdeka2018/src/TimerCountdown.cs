/*
 * Turns off reviving and starts a 180-second countdown whose countdownFinishedEvent is
 * GameWinEvent, then ends at once while the timer keeps running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimerCountdown : GameEventObject
{
    public override IEnumerator Play()
    {
        Singleton<GameManager>.instance.canReviveWhenGameOver = false;

        LevelCountdownTimerController timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
        timer.duration = 180f;
        timer.countdownFinishedEvent = "GameWinEvent";

        yield break;
    }
}
