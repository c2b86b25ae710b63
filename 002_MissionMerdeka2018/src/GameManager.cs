/*
 * Runs one level's lifecycle as Singleton<GameManager>. Start stamps the start time, zeroes the
 * cron count and runs the WaitForReady coroutine, which shows the ready view, waits for it to
 * close and then moves the state to Started. WinGame and GameOver act only while Started, stamp
 * the completion time and show the matching view. RevivePlayersAndContinueGame reruns WaitForReady
 * without the intro, and every state change goes through the gameState setter, which broadcasts
 * only real changes. Counters for crons, kills, damage and revivals feed CalculateScore, and
 * ProceedToScene routes every scene exit, optionally through the advertisement scene.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using CodeStage.AntiCheat.ObscuredTypes;


public class GameManager : Singleton<GameManager>
{
    private const bool SkipIntroDialog = false;

    
	// Public Inspector variables
	public bool canReviveWhenGameOver = true;
    /// <summary>
    /// CanRevive treats 0 or less as no limit; revivalCountLeft clamps at 0, so a limit of 3 after
    /// one revival leaves 2.
    /// </summary>
    public int maxRevivalCount = -1;

    public int cronScore = 10;
    /// <summary>
    /// Points per enemy kill; cronScore above is the number of points per collected cron.
    /// </summary>
    public int enemyScore = 100;
    /// <summary>
    /// Subtracted once per revival in CalculateScore; with the defaults, one revival cancels 50
    /// enemy kills or 500 crons.
    /// </summary>
    public int revivalPenalty = 5000;
    /// <summary>
    /// Multiplied by the summed absolute damage, so 3 damage points cost 3000 with the default.
    /// </summary>
    public int playerDamagePenalty = 1000;

    /// <summary>
    /// Invoked after the state is already Completed and after the optional win view is shown.
    /// </summary>
    public UnityEvent onGameWin;
    public UnityEvent onGameLose;

    
    /// <summary>
    /// LevelModeGameManager reads this to price revivals; in this class currentRevivalCost is
    /// always 0 and ignores it.
    /// </summary>
    public UpgradeInfo revivalCostUpgradeInfo;

    
    // Backing fields
    private GameState _gameState;

    /// <summary>
    /// Backing store for collectedCronCount; write through the property so that the clamp and the
    /// UI update run.
    /// </summary>
    private ObscuredInt _collectedCronCount;


    // protected fields (as these fields can be accessed from derived classes)
    protected int enemyKillCount;
    /// <summary>
    /// Running sum of absolute damage values from RecordPlayerDamageTotal, used by CalculateScore.
    /// </summary>
    protected int playerDamageTotal;
    private bool _isPaused;
    protected BackgroundMusicController backgroundMusicController;






    public event Action GameStartedEvent;
    public event Action<bool> GamePausedEvent;
    public event Action<GameState> GameStateChangedEvent;
    /// <summary>
    /// Raised from RevivePlayersAndContinueGame while the state is already Ready, before the ready
    /// view closes.
    /// </summary>
    public event Action GameReContinuedEvent;
    /// <summary>
    /// Raised from WaitForReady on the revival path only, after the ready view has closed and
    /// StartGame has run.
    /// </summary>
    public event Action GameReContinuedAndStartedEvent;

    
    public GameState gameState
    {
        get
        {
            return _gameState;
        }
        set
        {
            // Assigning the current state raises nothing, so listeners see each transition once; a
            // revival still produces Ready and then Started again.
            if (_gameState == value)
                return;
            
            _gameState = value;

            OnGameStateChanged(_gameState);
        }
    }

    // Properties
    public ObscuredInt collectedCronCount
    {
        get
        {
            return _collectedCronCount;
        }
        set
        {
            // Kept within 0..GameData.MaxCurrency, so negative additions never drop the count below
            // zero.
            _collectedCronCount = Mathf.Clamp(value, 0, GameData.MaxCurrency);

            // Pushes every new value to the cron panel, so GameUIManager must already exist when
            // Start zeroes the count.
            Singleton<GameUIManager>.instance.cronPanelController.cronCount = _collectedCronCount;
        }
    }

    /// <summary>
    /// Sum of the values passed to RegisterCronBlock; nothing here resets it, and
    /// LevelModeGameManager divides by it for cron-based stars.
    /// </summary>
    public int totalCronBlockValue
    {
        get;
        private set;
    }

    public int collectedCronBlockValue
    {
        get;
        private set;
    }

    
    
    /// <summary>
    /// Currency charged by SubstractRevivalCost; subclasses override it, while this class charges
    /// nothing.
    /// </summary>
    public virtual int currentRevivalCost
    {
        get
        {
            return 0;
        }
    }

    public int revivalCount
    {
        get;
        private set;
    }

    public int revivalCountLeft
    {
        get
        {
            return Math.Max(0, maxRevivalCount - revivalCount);
        }
    }

    public float levelStartTime
    {
        get;
        private set;
    }

    public float levelCompletedTime
    {
        get;
        private set;
    }

    /// <summary>
    /// Meaningful only after WinGame or GameOver has stamped levelCompletedTime. Scaled Time.time
    /// stops while timeScale is 0, so paused time is not counted, and levelStartTime is set only
    /// once in Start, so a revival does not restart the clock.
    /// </summary>
    public float levelClearTime
    {
        get
        {
            return (levelCompletedTime - levelStartTime);
        }
    }

    /// <summary>
    /// Live scaled time since Start, for use before any completion time exists, as in the failure
    /// analytics of LevelModeGameManager.
    /// </summary>
    public float levelPlayTime
    {
        get
        {
            return (Time.time - levelStartTime);
        }
    }

    public bool isPaused
    {
        get
        {
            return _isPaused;
        }
        set
        {
            _isPaused = value;

            // Time.timeScale is global and survives scene loads, which is why OnDisable puts it
            // back to 1.
            if (_isPaused)
            {
                // Pause the game
                Time.timeScale = 0f;
            }
            else
            {
                // Resume the game
                Time.timeScale = 1f;
            }

            // Raised on every assignment, even when the value does not change, so calling
            // ResumeGame on a running game still reports a resume.
            if (GamePausedEvent != null)
            {
                GamePausedEvent(_isPaused);
            }
        }
    }

    
    // Unity methods
    protected virtual void Start()
    {
        // Removed again in OnDestroy so that GameDataManager keeps no handler on a destroyed
        // manager.
        Singleton<GameDataManager>.instance.CheatingDetectedEvent += OnCheatingDetected;

        // Stamped before the ready view opens, so the clear time includes the time spent on that
        // view unless time is paused then.
        levelStartTime = Time.time;
        collectedCronCount = 0;

        // May be null in a scene without one; RevivePlayersAndContinueGame checks for null before
        // using it.
        backgroundMusicController = FindObjectOfType<BackgroundMusicController>();

        // The first run plays the level intro; revivals pass false, so the intro plays once per
        // scene load.
        StartCoroutine(WaitForReady(true, false));
    }

    protected virtual void OnDestroy()
    {
        // The singleton can already be gone during teardown, so the handler is removed only while
        // it still exists.
        if (Singleton<GameDataManager>.instance != null)
        {
            Singleton<GameDataManager>.instance.CheatingDetectedEvent -= OnCheatingDetected;
        }
    }

    protected virtual void OnDisable()
    {
        // Without this, leaving the scene while paused would keep the next scene frozen at
        // timeScale 0.
        Time.timeScale = 1f;        
    }

    protected virtual void Update()
    {
    }

    public void PauseGame()
    {
        isPaused = true;
    }


    public void ResumeGame()
    {
        isPaused = false;
    }
    
    /// <summary>
    /// Restores normal speed only when not paused, so it cannot undo a pause set through isPaused.
    /// </summary>
    public void ResetTimeScale()
    {
        if (!isPaused)
        {
            Time.timeScale = 1f;
        }
    }


    /// <summary>
    /// Shared by the first start and every revival: it sets Ready, waits for the ready view to
    /// close, and then calls StartGame.
    /// </summary>
    protected IEnumerator WaitForReady(bool shouldPlayLevelIntroEvent, bool isRecontinue)
    {
        gameState = GameState.Ready;

        Singleton<GameUIManager>.instance.gameReadyView.Show();

        // The coroutine waits here until the view reports closed; nothing below runs before that.
        yield return StartCoroutine(Singleton<GameUIManager>.instance.gameReadyView.WaitForClosed());

        StartGame();

        if (shouldPlayLevelIntroEvent)
        {
            PlayLevelIntroEvent();

            // Checked once, right after the intro event; detections during play arrive through
            // OnCheatingDetected instead.
            if (GameDataManager.IsGameDataTampered())
            {
                PlayCheatingDetectedEvent();
            }
        }

        if (isRecontinue && GameReContinuedAndStartedEvent != null)
        {
            GameReContinuedAndStartedEvent();
        }
    }

    public void PlayLevelIntroEvent()
    {
        GenericGameEventPlayer.PlayLevelIntroEvent(false, SceneManager.GetActiveScene().name);
    }

    public void PlayCheatingDetectedEvent()
    {
        GenericGameEventPlayer.PlayCheatingDetectedEvent();
    }

    /// <summary>
    /// Moves the state to Started, which is what makes WinGame and GameOver take effect, and then
    /// raises GameStartedEvent after GameStateChangedEvent.
    /// </summary>
    public virtual void StartGame()
    {
        // Start game logic
        gameState = GameState.Started;

        if (GameStartedEvent != null)
        {
            GameStartedEvent();
        }
    }
    
    public virtual void WinGame(bool showGameWinView=true)
    {
        // Only a running game can be won, so a second win, or a win after losing, is ignored.
        if (gameState != GameState.Started)
            return;

        // Stamped before the state change so that GameStateChangedEvent listeners already read the
        // final levelClearTime.
        levelCompletedTime = Time.time;
        gameState = GameState.Completed;

        if (showGameWinView)
        {
            Singleton<GameUIManager>.instance.gameWinView.Show();
        }

        if (onGameWin != null)
        {
            onGameWin.Invoke();
        }
    }

    public virtual void GameOver()
    {
        if (gameState != GameState.Started)
            return;

        levelCompletedTime = Time.time;

        gameState = GameState.GameOver;

        // Unlike in WinGame, the lose view is always shown.
        Singleton<GameUIManager>.instance.gameLoseView.Show();

        if (onGameLose != null)
        {
            onGameLose.Invoke();
        }
    }

    /// <summary>
    /// Checks only the flag and the count, not currency: with maxRevivalCount 2 and two revivals it
    /// returns false, and with -1 it returns true after any number of revivals.
    /// </summary>
    public bool CanRevive()
    {
        if (!canReviveWhenGameOver)
            return false;

        // Revival count should be less than specified max revival count if it is not infinity level (-1)
        if (maxRevivalCount > 0 && revivalCount >= maxRevivalCount)
            return false;

        return true;
    }

    public void SubstractRevivalCost()
    {
        // Charges the virtual cost without checking CanRevive and without counting a revival;
        // RevivePlayersAndContinueGame does the counting.
        GameDataManager.gameData.SubstractCurrency(currentRevivalCost);
    }
    
    public virtual void RevivePlayersAndContinueGame()
    {
        // Counted first, so that the score penalty and revivalCountLeft already include this
        // revival.
        revivalCount++;
        
        Singleton<PlayerCharactersManager>.instance.ReviveDeadPlayers();
        
        // StartCoroutine runs synchronously up to the first yield, so the state is already Ready
        // and the ready view is shown by the time GameReContinuedEvent fires below.
        StartCoroutine(WaitForReady(false, true));

        if (backgroundMusicController != null)
        {
            AudioManager.CrossFadeMusic(backgroundMusicController.musicClip, 1.0f);
        }

        if (GameReContinuedEvent != null)
        {
            GameReContinuedEvent();
        }

        // Track revival
        GameDataManager.gameData.gameStatistics.playerRevivalCount++;

        
        // Global message for listeners that do not subscribe to this class's C# events.
        Messenger.Broadcast("PlayerRevived");

    }

    /// <summary>
    /// Each call adds to the total, so registering the same block twice counts it twice.
    /// </summary>
    public void RegisterCronBlock(int value)
    {
        totalCronBlockValue += value;
    }

    public void RecordCollectedCronBlock(int value)
    {
        collectedCronBlockValue += value;
    }

    public void RecordPlayerDamageTotal(int damage)
    {
        // Abs makes a negative damage value count the same as a positive one.
        playerDamageTotal += Mathf.Abs(damage);
    }

    public void IncreaseEnemyKillCount()
    {
        enemyKillCount++;
        // Also counted in the persistent game statistics, not only in this level's score.
        GameDataManager.gameData.gameStatistics.destroyedEnemyCount++;
    }

    /// <summary>
    /// Example with the defaults: 40 crons and 3 kills give 400 + 300 = 700; one revival then
    /// subtracts 5000, so the result clamps to 0.
    /// </summary>
    public virtual int CalculateScore()
    {
        int score = 0;

        score += collectedCronCount * cronScore;
        score += enemyKillCount * enemyScore;

        score -= revivalCount * revivalPenalty;
        score -= playerDamageTotal * playerDamagePenalty;

        if (score < 0)
            score = 0;
        
        return score;
    }


    public void Replay(bool showAds = true)
    {
        // Reloads the current scene through the same ad check as any other exit.
        string sceneName = GameSceneManager.GetCurrentSceneName();
        ProceedToScene(sceneName, showAds);
    }


    public void Quit(bool showAds = true)
    {
        ProceedToScene(ProjectConstants.Scenes.LEVEL_SELECTION, showAds);
    }

    // Use this method to proceed to next level
    public virtual void ProceedToNextLevel()
    {
        // Level n + 1 is mapped to a position in Scenes.AllScenes; that index must lie inside the
        // array, or the lookup throws IndexOutOfRangeException.
        int currentLevel = LevelInfoManager.GetCurrentLevel();

        int nextLevel = currentLevel + 1;
        int nextLevelSceneIndex = LevelInfoManager.GetLevelSceneIndex(nextLevel);
        string nextLevelSceneName = ProjectConstants.Scenes.AllScenes[nextLevelSceneIndex];

        ProceedToScene(nextLevelSceneName, true);
    }

    /// <summary>
    /// Processes the game flow to proceed to another specified scene and shows Ads first if requested and it is the right time to do so.
    /// If Ads should be shown, the advertisement scene is loaded and leads on to the next scene.
    /// If not, the next scene will be loaded directly (skipping Ads).
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    /// <param name="showAds">Whether Ads may be shown before the scene.</param>
    public void ProceedToScene(string sceneName, bool showAds)
    {
        if (showAds && AdvertisementSceneController.ShouldShowAds())
        {
            AdvertisementSceneController.GoToAdvertisementScene(sceneName);
        }
        else
        {
            GameSceneManager.GoToScene(sceneName, false);
        }
    }



    // Internal methods
    // NOTE : Don't use Message Watcher & GameState Machine Broadcaster, because its logic will be 
    // so complex when you set global game state machine broadcaster.
    protected virtual void OnGameStateChanged(GameState gameState)
    {
        // Broadcast game state changed event
        if (GameStateChangedEvent != null)
        {
            // Raised after _gameState has been updated, so handlers that read gameState see the
            // new value.
            GameStateChangedEvent(gameState);
        }
    }
        

    private void OnCheatingDetected ()
    {
		// Stop executing if game is already over because of winning or losing
		if(gameState == GameState.Completed || gameState == GameState.GameOver)
		{
			return;
		}

        // In any other state, including Ready, the cheating event plays at once.
        PlayCheatingDetectedEvent();
    }
}
