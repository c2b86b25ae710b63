/*
 * Runs a timed chase. OnEventStarted registers the destination-trigger and game-continued
 * listeners before Play starts. After the opening dialog, Play starts the countdown, returns
 * control and keeps the event running until an ending is reached. The selected player entering the
 * trigger counts as success, and the timer finishing counts as failure. Both paths go through
 * ProcessEnding, which sets the flag Play waits on, gives the player infinite HP, disposes the
 * timer and plays the success or failed event.
 */
using System.Collections;
using UnityEngine;

public class Event_World_3_Level_9_ToTheTrainStation : GameEventObject
{
    private const string Dialog_Opening = "Dialog_World_3_Level_9 _Chasing_Dos";

    public float timerDuration;
    public EntityTrigger destinationTrigger;
    public GameEventObject eventFailed;
    public GameEventObject eventSuccess;

    private LevelCountdownTimerController timer;
    private bool isEndingConditionMet;

    public override void OnEventStarted()
    {
        base.OnEventStarted();

        Singleton<GameManager>.instance.GameReContinuedEvent += OnGameReContinued;
        destinationTrigger.onTriggerEnter.AddListener(OnDestinationReached);
    }

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog_Opening));

        timer = GameEventUtil.StartCountdownTimer(timerDuration, OnTimerCountdownFinished, false);

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

        while (!isEndingConditionMet)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Each caller removes its own listener before calling, so the same source does not call this
    /// twice; on failure, reviving on game over is also turned off before the failed event plays.
    /// </summary>
    private void ProcessEnding(bool success)
    {
        isEndingConditionMet = true;

        if (!success)
        {
            Singleton<GameManager>.instance.canReviveWhenGameOver = false;
        }

        Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;
        timer.Dispose();

        if (success)
        {
            eventSuccess.PlayEvent();
        }
        else
        {
            eventFailed.PlayEvent();
        }
    }

    private void OnDestinationReached(Entity entity)
    {
        // Only the currently selected player counts; any other entity entering the trigger is
        // ignored and the listener stays attached.
        if (entity != Singleton<PlayerCharactersManager>.instance.selectedPlayer)
        {
            return;
        }

        destinationTrigger.onTriggerEnter.RemoveListener(OnDestinationReached);
        ProcessEnding(true);
    }

    private void OnTimerCountdownFinished()
    {
        timer.CountdownFinishedEvent -= OnTimerCountdownFinished;
        ProcessEnding(false);
    }

    private void OnGameReContinued()
    {
        StartCoroutine(ResumeTimerWhenGameStarted());
    }

    /// <summary>
    /// Polls each frame until the game state is Started again, then resumes the countdown.
    /// </summary>
    private IEnumerator ResumeTimerWhenGameStarted()
    {
        while (Singleton<GameManager>.instance.gameState != GameState.Started)
        {
            yield return null;
        }

        // The null check covers a continue that arrives before Play has created the timer.
        if (timer != null)
        {
            timer.ResumeCountdown();
        }
    }
}
