/*
 * Arena game mode: a countdown starting at countdownDuration runs in unscaled time from game
 * start, gains countdownRechargeAmount at each round start up to that cap, and ends the game when
 * it runs out. Time left when a round clears is accumulated and scored along with a bonus per
 * round index. Experience is a fixed fraction of that score.
 */
using UnityEngine;

public class ArenaModeGameManager : GameManager
{
    public int roundClearedScore = 1000;
    public float timeScoreMultiplier = 50f;
    public float scoreToExpMultiplier = 0.01f;

    public int countdownDuration = 60;
    public int countdownRechargeAmount = 30;

    private LevelCountdownTimerController countdownTimerController;

    private float accumulatedRoundClearedRemainingTime;

    protected override void Start()
    {
        base.Start();

        ArenaLevelManager.instance.RoundStartedEvent += OnRoundStarted;
        ArenaLevelManager.instance.RoundClearedEvent += OnRoundCleared;

        // Created in code but started only from OnGameStateChanged, once the state becomes
        // Started.
        countdownTimerController = new GameObject("CountdownTimerController").AddComponent<LevelCountdownTimerController>();
        countdownTimerController.startCountdownOnStart = false;
        countdownTimerController.autoDestroy = false;
        countdownTimerController.timer.unscaledTimeUpdate = true;
        countdownTimerController.duration = countdownDuration;
        countdownTimerController.CountdownFinishedEvent += OnCountdownFinished;
    }

    public override int currentRevivalCost
    {
        get
        {
            // The round index is zero-based, so the first round prices revival at level 1.
            var level = ArenaLevelManager.instance.currentRoundIndex + 1;
            return revivalCostUpgradeInfo.GetCostForLevel(level);
        }
    }

    public override int CalculateScore()
    {
        var score = base.CalculateScore();
        // For example, at index 3 with 12.4 seconds accumulated and default multipliers, the score
        // adds 3000 and round(620) = 620 to the base.
        score += ArenaLevelManager.instance.currentRoundIndex * roundClearedScore;
        score += Mathf.RoundToInt(accumulatedRoundClearedRemainingTime * timeScoreMultiplier);
        return score;
    }

    public int CalculateExpGained()
    {
        var score = CalculateScore();
        // For example, a score of 4620 times 0.01 gives 46.2, which rounds to 46 exp.
        var exp = Mathf.RoundToInt(score * scoreToExpMultiplier);
        return exp;
    }

    private void OnCountdownFinished()
    {
        GameOver();
    }

    protected override void OnGameStateChanged(GameState gameState)
    {
        base.OnGameStateChanged(gameState);

        if(gameState == GameState.Started)
        {
            if(countdownTimerController != null)
            {
                countdownTimerController.StartCountdown();
            }
        }
    }

    private void OnRoundStarted(int roundIndex)
    {
        if(gameState != GameState.Started)
        {
            return;
        }

        // Capped at countdownDuration: with 45 seconds left, adding 30 would give 75, so the
        // countdown is clamped to 60.
        countdownTimerController.timer.countdown = Mathf.Min(countdownTimerController.timer.countdown + countdownRechargeAmount, countdownDuration);
    }

    private void OnRoundCleared(int roundIndex)
    {
        if (gameState != GameState.Started)
        {
            return;
        }

        // Read when the round is cleared, before the next round start adds its recharge.
        accumulatedRoundClearedRemainingTime += countdownTimerController.timer.countdown;
    }
}
