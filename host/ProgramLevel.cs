using System;
using System.Linq;
using UnityEngine;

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
        if (!ChooseLevel(1)) return;
        PlayToGoal(2);
        ShowResult();
        Scenes.Tap("ResultContinue");
        if (!Scenes.RunUntil("LevelSelection")) return;
        Engine.Run(0.5f);
        PrintLevelList();

        // Level 2: paused and resumed, then won; Continue loads level 3.
        if (!ChooseLevel(2)) return;
        StartLevel();
        Scenes.Tap("PauseButton");
        Engine.Run(0.5f);
        Console.WriteLine("Paused: timeScale " + Time.timeScale + ", paused " + GameManager.instance.isPaused);
        Scenes.Tap("Continue");
        Engine.Run(0.5f);
        Console.WriteLine("Resumed: timeScale " + Time.timeScale + ", paused " + GameManager.instance.isPaused);
        PlayToGoal(2);
        ShowResultAndRateApp();
        Scenes.Tap("ResultContinue");
        if (!Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(3))) return;

        // Level 3: a soldier killed by the yoyo, the player beaten by the other one and revived for cron, then the goal.
        StartLevel();
        AttackUntilKilled(GameObject.Find("CodeSoldier1").GetComponent<EnemyCodeSoldier>());
        BeatenBy(GameObject.Find("CodeSoldier2").GetComponent<EnemyCodeSoldier>());
        ReviveOrNot();
        PlayToGoal(2);
        ShowResultAndRateApp();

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
        Scenes.Press("Back");
        Engine.Run(0.5f);
    }

    static LevelListItem LevelItem(int level)
    {
        return UnityEngine.Object.FindObjectsOfType<LevelListItem>().First(i => i.level == level);
    }

    /// <summary>Taps the level in the list, starts it from its briefing when the info panel shows, and waits for its scene.</summary>
    static bool ChooseLevel(int level)
    {
        Scenes.DismissDailyReward();
        Scenes.Tap(LevelItem(level));
        Engine.Run(0.5f);
        var info = UnityEngine.Object.FindObjectOfType<LevelInfoPanelController>();
        if (info != null && info.viewState == ViewState.Shown)
        {
            Console.WriteLine("Level info " + info.textLevel.text + ": " + info.textBriefing.text);
            Scenes.Press("StartLevel");
        }
        return Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(level), 30f);
    }

    static void PrintLevelList()
    {
        var items = UnityEngine.Object.FindObjectsOfType<LevelListItem>().OrderBy(i => i.level).Take(5);
        Console.WriteLine("Level list: " + string.Join(", ", items.Select(i => i.level + (i.isLocked ? " locked" :
            " " + i.stars.Count(s => s.sprite == i.starSprite_Filled) + " stars"))) + ", ...; cron " + (int)GameDataManager.gameData.currency);
    }

    static GameManager watchedGameManager;
    static string lastSpeech = "";

    /// <summary>Steps through Ready until the game has started and the level's intro events (dialog, tutorials) ended.</summary>
    static void StartLevel()
    {
        if (watchedGameManager != GameManager.instance)
        {
            watchedGameManager = GameManager.instance;
            watchedGameManager.GameStateChangedEvent += s => Console.WriteLine("Game state: " + s);
            Console.WriteLine("Game state: " + watchedGameManager.gameState);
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
            // The typewriter shows a speech letter by letter: it is printed once it is complete.
            string speech = GameUIManager.instance.dialogPanelController.viewState == ViewState.Closed ? "" : GameUIManager.instance.dialogPanelController.textSpeech.text;
            if (!speech.StartsWith(lastSpeech) && lastSpeech.Length > 0) Console.WriteLine("Dialog: " + lastSpeech);
            lastSpeech = speech;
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

    /// <summary>The player sees the soldier, and each yoyo thrown at it hits it (when it reaches it) until it is destroyed.</summary>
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
            YoyoBall ball = UnityEngine.Object.FindObjectOfType<YoyoBall>();
            if (ball == null) throw new InvalidOperationException("No yoyo thrown");
            for (int i = 0; i < 30 && (ball.transform.position - soldier.transform.position).magnitude > 1f; i++) Engine.Step(1f / 30f);
            ball.gameObject.SendMessage("OnTriggerEnter", soldier.mainCollider, SendMessageOptions.DontRequireReceiver);
            Console.WriteLine("Yoyo hit " + soldier.name + ": hp " + soldier.hp + (soldier.isDestroyed ? " (destroyed)" : soldier.isHurt ? " (hurt)" : ""));
            Engine.Run(1f);
        }
        Console.WriteLine("Destroyed enemies (save): " + GameDataManager.gameData.gameStatistics.destroyedEnemyCount + ", score now " + GameManager.instance.CalculateScore());
    }

    /// <summary>The soldier sees the player, comes at it and swings its baton, whose hitbox touches the player, until the player has no hp left.</summary>
    static void BeatenBy(EnemyCodeSoldier soldier)
    {
        PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
        soldier.gameObject.SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
        while (player.hp > 0)
        {
            for (int i = 0; i < 300 && !(soldier.stateMachine.currentState is EnemyCodeSoldierState_Baton_Attack); i++) Engine.Step(1f / 30f);
            string state = soldier.stateMachine.currentState.GetType().Name;
            SwingAt((EnemyCodeSoldier_Baton)soldier, PlayerCollider);
            Console.WriteLine(soldier.name + " (" + state + ", " + (soldier.transform.position - player.transform.position).magnitude.ToString("0.0") + " m away) hit the player: hp " + player.hp);
            Engine.Run(1f);
        }
    }

    /// <summary>One swing of the soldier's baton: the attack clip switches its hitbox on, and the hitbox touches <paramref name="target"/>.</summary>
    public static void SwingAt(EnemyCodeSoldier_Baton soldier, Collider target)
    {
        SwingAt((CodeSoldierModel_Baton)soldier.modelBinder.selectedEntityModel, target);
    }

    /// <summary>One swing of the baton of <paramref name="model"/> (a soldier's, or a disguise's as a soldier).</summary>
    static void SwingAt(CodeSoldierModel_Baton model, Collider target)
    {
        EntityHitboxBinder hitboxes = model.hitboxBinder;
        hitboxes.ToggleHitBoxGroups(true);
        hitboxes.hitBoxes[0].gameObject.SendMessage("OnTriggerEnter", target, SendMessageOptions.DontRequireReceiver);
        hitboxes.ToggleHitBoxGroups(false);
    }

    /// <summary>At the game over: revive for cron when the revive is offered, else stay on the game over view.</summary>
    static void ReviveOrNot()
    {
        var gameManager = GameManager.instance;
        var revival = ((GameOverViewController)GameUIManager.instance.gameLoseView).revivalViewController;
        Console.WriteLine("Game over: revive " + (revival.viewState == ViewState.Shown ? "offered" : "not offered") + " at "
            + gameManager.currentRevivalCost + " CR, cron " + (int)GameDataManager.gameData.currency);
        if (revival.viewState != ViewState.Shown) return;
        Console.WriteLine("Revive buttons: cron " + (revival.buttonYes.interactable ? "on" : "off") + ", video " + (revival.buttonShowVideoAd.interactable ? "on" : "off"));
        Scenes.Tap("ReviveYes");
        Engine.Run(0.5f);
        if (revival.viewState != ViewState.Closed)
        {
            Engine.Run(revival.decisionTimerDuration);
            Console.WriteLine("Revive not taken: game state " + gameManager.gameState);
            return;
        }
        StartLevel();
        Console.WriteLine("Revived: hp " + PlayerCharactersManager.instance.selectedPlayer.hp + ", cron " + (int)GameDataManager.gameData.currency + ", revivals " + gameManager.revivalCount);
    }
}
