/*
 * Runs a timed race. After an intro dialog it creates a countdown timer; when the countdown ends
 * it removes control, shows a failure dialog and calls GameOver with revive disabled. While the
 * timer runs, Update maps the remaining countdown, from timerDuration down to 0, onto music pitch
 * from musicPitchMin to musicPitchMax. Pitch is reset on Completed, GameOver and destroy.
 * OnEventStarted subscribes to GameManager so that a re-continued game resumes the countdown once
 * the state is back to Started.
 */
using System.Collections;
using UnityEngine;

namespace MissionHariRaya2018
{
    public class HariRayaLevelRaceStartEvent : GameEventObject
    {
        const string DialogPart_1 = "Dialog_MissionRaya2018_RaceStart";
        const string Dialog_TimeOut = "Dialog_MissionRaya2018_MissionFailed";

        /// <summary>
        /// Null until Play has finished the intro dialog. UpdateMusicPitch and the resume coroutine
        /// both skip their work while it is null.
        /// </summary>
        LevelCountdownTimerController timer;

        /// <summary>
        /// Countdown length given to the timer, and also the start of the input range for the pitch
        /// mapping.
        /// </summary>
        public int timerDuration = 360;


        public float musicPitchMin = 1.2f;
        public float musicPitchMax = 1.6f;


        float currentMusicPitch = 1.0f;


        void OnDestroy()
        {
            ResetMusicPitch();
        }

        void Update()
        {
            UpdateMusicPitch();
        }

        public override void OnEventStarted()
        {
            base.OnEventStarted();

            Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;
            Singleton<GameManager>.instance.GameReContinuedEvent += OnGameReContinued;
        }

        void OnGameReContinued()
        {
            StartCoroutine(ResumeTimerWhenGameStarted());
        }

        IEnumerator ResumeTimerWhenGameStarted()
        {
            // Polls each frame, because after re-continuing the game may pass through other states
            // before Started.
            while (Singleton<GameManager>.instance.gameState != GameState.Started)
            {
                yield return null;
            }

            if (timer != null) 
            {
                timer.ResumeCountdown();
            }
        }

        public override IEnumerator Play()
        {
            GameEventUtil.ToggleControlUI(false);
            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);
            GameEventUtil.DisplayExclamationIcon(Singleton<PlayerCharactersManager>.instance.selectedPlayer);

            yield return new WaitForSeconds(1.0f);

            yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

            // The timer gets its own root GameObject, so it is not destroyed along with this event
            // object.
            timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
            timer.duration = timerDuration;
            timer.CountdownFinishedEvent += OnTimerCountdownFinished;
            timer.autoDestroy = false;

            GameEventUtil.ToggleControlUI(true);
            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
        }

        void OnTimerCountdownFinished()
        {
            // Unsubscribing first means a repeated CountdownFinishedEvent cannot start a second
            // timeout ending.
            timer.CountdownFinishedEvent -= OnTimerCountdownFinished;
            StartCoroutine(ProcessTimeOutEnding());
        }

        IEnumerator ProcessTimeOutEnding()
        {
            GameEventUtil.ToggleControlUI(false);
            GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

            yield return new WaitForSeconds(1.0f);

            Singleton<GameManager>.instance.canReviveWhenGameOver = false;
            yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog_TimeOut));

            Singleton<GameManager>.instance.GameOver();
        }


        void UpdateMusicPitch()
        {
            if (timer == null)
            {
                return;
            }

            // Pitch is left alone once the game is Completed or GameOver, so the reset done in
            // OnGameStateChanged is not overwritten on the next frame.
            if (Singleton<GameManager>.instance.gameState == GameState.Completed || Singleton<GameManager>.instance.gameState == GameState.GameOver)
            {
                return;
            }

            // Treating Map as a linear remap from [timerDuration, 0] to [musicPitchMin,
            // musicPitchMax], the defaults 360, 1.2 and 1.6 give pitch 1.4 at countdown 180 and
            // 1.6 at countdown 0.
            currentMusicPitch = MathHelper.Map(timer.timer.countdown, timerDuration, 0.0f, musicPitchMin, musicPitchMax);
            AudioManager.SetMusicPitch(currentMusicPitch);
        }

        void ResetMusicPitch()
        {
            AudioManager.ResetMusicPitch();
        }

        void OnGameStateChanged(GameState gameState)
        {
            // Reads the current state from GameManager rather than the parameter. The reset covers
            // the change into Completed or GameOver, after which UpdateMusicPitch stops writing.
            if (Singleton<GameManager>.instance.gameState == GameState.Completed ||
               Singleton<GameManager>.instance.gameState == GameState.GameOver)
            {
                AudioManager.ResetMusicPitch();
            }
        }
    }
}
