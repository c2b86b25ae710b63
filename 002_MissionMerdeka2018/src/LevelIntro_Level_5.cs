/*
 * Level 5 intro that, after the dialog, turns off reviving and starts a 60-second countdown whose
 * countdownFinishedEvent is GameOverEvent.
 */
using System.Collections;
using UnityEngine;

public class LevelIntro_Level_5 : LevelIntroEvent
{
    public override void OnEventStarted()
    {
        base.OnEventStarted();

        Singleton<GameManager>.instance.GameReContinuedEvent += OnGameReContinued;
    }

    /// <summary>
    /// The handler only unsubscribes itself, so the subscription made in OnEventStarted lasts until
    /// the first re-continue.
    /// </summary>
    void OnGameReContinued()
    {
        Singleton<GameManager>.instance.GameReContinuedEvent -= OnGameReContinued;
    }

    protected override IEnumerator PlayOnDialogFinished()
    {
        Singleton<GameManager>.instance.canReviveWhenGameOver = false;

        LevelCountdownTimerController timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
        timer.duration = 60f;
        timer.countdownFinishedEvent = "GameOverEvent";

        // Ends at once, so the intro resumes the game while the countdown runs.
        yield break;
    }
}
