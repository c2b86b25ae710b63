using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level jobs from level selection: choose a level of world 1, play it to a win and to a game over with and
/// without a revive, and show the saved results.
/// </summary>
public static partial class Program
{
    static partial void RunLevelJobs()
    {
        if (Scenes.current != "LevelSelection") return;

        // Level selection: world 1's levels with their lock state and stars from the save.
        Scenes.Press("World1");
        Engine.Run(0.5f);
        PrintLevelList();
        Scenes.Tap(LevelItem(2));
        Engine.Run(0.5f);
        Console.WriteLine("Tapped locked level 2: still in " + Scenes.current);

        // Level 1 through its briefing and the opening movie: the intro runs, both crons are collected, the goal wins.
        Scenes.Tap(LevelItem(1));
        Engine.Run(0.5f);
        Console.WriteLine("Level info: level " + GameObject.Find("TextLevel").GetComponent<UnityEngine.UI.Text>().text);
        Scenes.Press("StartLevel");
        if (!Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(1), 30f)) return;
        PlayToGoal(2);
        ShowResult();
        Scenes.Tap("ResultContinue");
        if (!Scenes.RunUntil("LevelSelection")) return;
        Engine.Run(0.5f);
        PrintLevelList();

        // Level 2: paused and resumed, then won; Continue loads level 3.
        Scenes.Tap(LevelItem(2));
        Engine.Run(0.5f);
        Scenes.Press("StartLevel");
        if (!Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(2))) return;
        StartLevel();
        Scenes.Tap("PauseButton");
        Engine.Run(0.5f);
        Console.WriteLine("Paused: timeScale " + Time.timeScale + ", paused " + GameManager.instance.isPaused);
        Scenes.Tap("Continue");
        Engine.Run(0.5f);
        Console.WriteLine("Resumed: timeScale " + Time.timeScale + ", paused " + GameManager.instance.isPaused);
        PlayToGoal(2);
        ShowResult();
        Scenes.Tap("ResultContinue");
        if (!Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(3))) return;

        // Level 3: a soldier killed by the yoyo, the player beaten by the other one and revived for cron, then the goal.
        StartLevel();
        AttackUntilKilled(GameObject.Find("CodeSoldier1").GetComponent<EnemyCodeSoldier>());
        BeatenBy(GameObject.Find("CodeSoldier2").GetComponent<EnemyCodeSoldier>());
        ReviveOrNot();
        PlayToGoal(2);
        ShowResult();

        // Level 3 again: beaten with too little cron to revive, so the game is over; quit to the saved results.
        Scenes.Tap("ResultReplay");
        Engine.Run(1f);
        if (!Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(3))) return;
        StartLevel();
        BeatenBy(GameObject.Find("CodeSoldier2").GetComponent<EnemyCodeSoldier>());
        ReviveOrNot();
        Scenes.Tap("GameOverQuit");
        if (!Scenes.RunUntil("LevelSelection")) return;
        Engine.Run(0.5f);
        PrintLevelList();
    }

    static LevelListItem LevelItem(int level)
    {
        return UnityEngine.Object.FindObjectsOfType<LevelListItem>().First(i => i.level == level);
    }

    static void PrintLevelList()
    {
        var items = UnityEngine.Object.FindObjectsOfType<LevelListItem>().OrderBy(i => i.level);
        Console.WriteLine("Level list: " + string.Join(", ", items.Select(i => i.level + (i.isLocked ? " locked" :
            " " + i.stars.Count(s => s.sprite == i.starSprite_Filled) + " stars"))) + "; cron " + (int)GameDataManager.gameData.currency);
    }

    static GameManager watchedGameManager;

    /// <summary>Steps through Ready until the game has started and the level's intro events (dialog, tutorials) ended.</summary>
    static void StartLevel()
    {
        if (watchedGameManager != GameManager.instance)
        {
            watchedGameManager = GameManager.instance;
            watchedGameManager.GameStateChangedEvent += s => Console.WriteLine("Game state: " + s);
        }
        for (float t = 0f; t < 30f; t += 1f / 30f)
        {
            if (GameManager.instance.gameState == GameState.Started && !GameEventManager.instance.isProcessingEvent) break;
            var tutorial = GameUIManager.instance.tutorialPanelController;
            if (tutorial.viewState == ViewState.Shown)
            {
                Console.WriteLine("Tutorial shown: closed");
                Scenes.Tap("TutorialClose");
            }
            var dialog = GameUIManager.instance.dialogPanelController;
            if (dialog.viewState == ViewState.Shown && dialog.textSpeech.text.Length > 0 && !dialog.isFinished)
                Console.WriteLine("Dialog: " + dialog.textSpeech.text);
            Engine.Step(1f / 30f);
        }
        Console.WriteLine("Level " + LevelInfoManager.GetCurrentLevel() + " started (paused " + GameManager.instance.isPaused + ")");
    }

    static Collider PlayerCollider { get { return PlayerCharactersManager.instance.selectedPlayer.mainCollider; } }

    /// <summary>The player reaches the first <paramref name="crons"/> cron blocks, then the goal: the engine's trigger messages.</summary>
    static void PlayToGoal(int crons)
    {
        if (GameManager.instance.gameState == GameState.Ready) StartLevel();
        foreach (CronBlock cron in UnityEngine.Object.FindObjectsOfType<CronBlock>().OrderBy(c => c.name).Take(crons))
        {
            cron.gameObject.SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
            Engine.Run(0.2f);
        }
        Console.WriteLine("Collected cron: " + (int)GameManager.instance.collectedCronCount);
        UnityEngine.Object.FindObjectOfType<LevelGoalTrigger>().gameObject.SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
        Engine.Run(0.2f);
    }

    static void ShowResult()
    {
        Engine.Run(6f);
        var gameManager = (LevelModeGameManager)GameManager.instance;
        LevelRecord record = GameDataManager.gameData.GetLevelRecord(LevelInfoManager.GetCurrentLevel());
        Console.WriteLine("Level " + LevelInfoManager.GetCurrentLevel() + " won in " + gameManager.levelClearTime.ToString("0.0") + " s, revivals "
            + gameManager.revivalCount + ": result shows " + UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Image>().Count(i => i.name.StartsWith("Star") && i.gameObject.activeInHierarchy)
            + " stars, score " + GameObject.Find("ScorePanel").GetComponent<UnityEngine.UI.Text>().text
            + "; saved record " + record.stars + " stars, score " + record.score + "; cron " + (int)GameDataManager.gameData.currency);
    }

    /// <summary>The player sees the soldier, and each yoyo thrown hits it until it is destroyed.</summary>
    static void AttackUntilKilled(EnemyCodeSoldier soldier)
    {
        soldier.stateMachine.onStateChanged += () => Console.WriteLine(soldier.name + ": " + soldier.stateMachine.currentState.GetType().Name);
        soldier.gameObject.SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
        Engine.Run(0.5f);
        var button = UnityEngine.Object.FindObjectOfType<PrimaryActionButton>();
        while (!soldier.isDestroyed)
        {
            button.OnPointerDown();
            Engine.Step(1f / 30f);
            button.OnPointerUp();
            Engine.Step(1f / 30f);
            YoyoBall ball = UnityEngine.Object.FindObjectOfType<YoyoBall>();
            if (ball == null) throw new InvalidOperationException("No yoyo thrown");
            ball.gameObject.SendMessage("OnTriggerEnter", soldier.mainCollider, SendMessageOptions.DontRequireReceiver);
            Console.WriteLine("Yoyo hit " + soldier.name + ": hp " + soldier.hp + (soldier.isDestroyed ? " (destroyed)" : soldier.isHurt ? " (hurt)" : ""));
            Engine.Run(1f);
        }
        Console.WriteLine("Destroyed enemies (save): " + GameDataManager.gameData.gameStatistics.destroyedEnemyCount + ", score now " + GameManager.instance.CalculateScore());
    }

    /// <summary>The soldier sees the player and runs into it until the player has no hp left.</summary>
    static void BeatenBy(EnemyCodeSoldier soldier)
    {
        PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
        soldier.gameObject.SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
        while (player.hp > 0)
        {
            Engine.Run(1f);
            soldier.gameObject.SendMessage("OnCollisionEnter", new Collision(PlayerCollider), SendMessageOptions.DontRequireReceiver);
            Console.WriteLine(soldier.name + " (" + soldier.stateMachine.currentState.GetType().Name + ") hit the player: hp " + player.hp);
        }
        Engine.Run(1f);
    }

    /// <summary>At the game over: revive for cron when the revive is offered, else stay on the game over view.</summary>
    static void ReviveOrNot()
    {
        var gameManager = GameManager.instance;
        var revival = ((GameOverViewController)GameUIManager.instance.gameLoseView).revivalViewController;
        Console.WriteLine("Game over: revive " + (revival.viewState == ViewState.Shown ? "offered" : "not offered") + " at "
            + gameManager.currentRevivalCost + " CR, cron " + (int)GameDataManager.gameData.currency);
        if (revival.viewState != ViewState.Shown) return;
        Scenes.Tap("ReviveYes");
        Engine.Run(0.5f);
        StartLevel();
        Console.WriteLine("Revived: hp " + PlayerCharactersManager.instance.selectedPlayer.hp + ", cron " + (int)GameDataManager.gameData.currency + ", revivals " + gameManager.revivalCount);
    }
}
