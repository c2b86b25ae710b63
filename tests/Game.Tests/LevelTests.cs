/*
 * Plays levels end to end the way a player would, pressing and tapping named UI objects, sending
 * trigger messages and advancing engine time, then checks game state, records, currency and the
 * save. WaitForStart and Win are shared helpers: Win waits for the level to start, collects the
 * first cron blocks by name, spends the given time, touches the goal and lets the completion run,
 * so callers read records afterward. The download tests start the program twice on one data folder
 * with a GameServer answering online content and bundles, while the other tests load level scenes
 * directly from a fresh game.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    static LevelListItem Item(int level)
    {
        // First throws when no list item has that level, so the right world's list must be
        // showing.
        return Object.FindObjectsOfType<LevelListItem>().First(i => i.level == level);
    }

    static PlayerEntity Player { get { return PlayerCharactersManager.instance.selectedPlayer; } }

    static void Touch(Component target, Collider other)
    {
        // DontRequireReceiver lets the message reach objects without an OnTriggerEnter handler;
        // the 0.1 s run gives the target time to react.
        target.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
        Engine.Run(0.1f);
    }

    /// <summary>Steps until the level has started and its intro events ended, closing tutorials as the player does.</summary>
    internal static void WaitForStart()
    {
        // Up to 600 frames of 1/30 s, about 20 s, closing each tutorial that shows; the asserts
        // after the loop fail if the level never reached Started or stayed paused.
        for (int i = 0; i < 600 && (GameManager.instance.gameState != GameState.Started || GameEventManager.instance.isProcessingEvent); i++)
        {
            if (GameUIManager.instance.tutorialPanelController.viewState == ViewState.Shown) Scenes.Tap("TutorialClose");
            Engine.Step(1f / 30f);
        }
        Assert.Equal(GameState.Started, GameManager.instance.gameState);
        Assert.False(GameManager.instance.isPaused);
    }

    /// <summary>Plays the loaded level: <paramref name="crons"/> cron blocks collected, <paramref name="seconds"/> spent, the goal reached.</summary>
    internal static void Win(int crons, float seconds = 0f)
    {
        WaitForStart();
        // Ordering by name makes the same cron blocks count on each run; Take returns all blocks
        // when fewer than crons exist.
        foreach (CronBlock cron in Object.FindObjectsOfType<CronBlock>().OrderBy(c => c.name).Take(crons)) Touch(cron, Player.mainCollider);
        // The time is spent before the goal is touched, so it counts toward the clear time.
        Engine.Run(seconds, 0.1f);
        Touch(Object.FindObjectOfType<LevelGoalTrigger>(), Player.mainCollider);
        Assert.Equal(GameState.Completed, GameManager.instance.gameState);
        // Six seconds after completion let the completion sequence play out before the caller
        // reads records or taps result buttons.
        Engine.Run(6f);
    }

    [Fact]
    public void LevelChosenFromTheListIsWonAndUnlocksTheNext()
    {
        Assert.True(Program.Start(TestGame.Fresh()));
        Scenes.Press("World1");
        Engine.Run(0.5f);
        // Before any win only level 1 of world 1 is open.
        Assert.False(Item(1).isLocked);
        Assert.True(Item(2).isLocked);

        // Tapping a locked level leaves the player on level selection.
        Scenes.Tap(Item(2));
        Engine.Run(0.5f);
        Assert.Equal("LevelSelection", Scenes.current);

        Scenes.Tap(Item(1));
        Engine.Run(0.5f);
        Scenes.Press("StartLevel");
        Assert.True(Scenes.RunUntil("World_1_Level_1"));
        // Two cron blocks and no extra seconds give level 1 three stars and 20 currency.
        Win(2);

        LevelRecord record = GameDataManager.gameData.GetLevelRecord(1);
        Assert.Equal(3, record.stars);
        Assert.Equal(20, (int)GameDataManager.gameData.currency);
        Scenes.Tap("ResultContinue");
        Assert.True(Scenes.RunUntil("LevelSelection"));
        Engine.Run(0.5f);
        // Back on the list the third star shows the filled sprite, and the win opens only the next
        // level: 2 opens, 3 stays locked.
        Assert.Equal(Item(1).starSprite_Filled, Item(1).stars[2].sprite);
        Assert.False(Item(2).isLocked);
        Assert.True(Item(3).isLocked);
    }

    [Fact]
    public void LaterWorldsOpenWithTheirThemeAndLeaveBackToTheModePicker()
    {
        TestGame.Fresh();
        // Records for levels 50 and 75, with 3 stars and score 1000, are written before level
        // selection loads.
        GameDataManager.gameData.SetLevelRecord(50, 3, 1000);
        GameDataManager.gameData.SetLevelRecord(75, 3, 1000);
        TestGame.Load("LevelSelection");
        // Level selection reopens the mode last chosen: the player goes back to the mode picker first.
        GameModesPanelController.instance.ReturnToGameModesSelection();
        Engine.Run(0.5f);
        foreach (int world in new[] { 2, 3, 1 })
        {
            Scenes.Press("World" + world);
            Engine.Run(0.5f);
            // Each world's list begins at that world's startLevel.
            Assert.Equal(LevelInfoManager.GetWorldLevelInfo(world).startLevel, Object.FindObjectsOfType<LevelListItem>().Min(i => i.level));
            // The theme is picked by world % 3 from Grey, Default, Fire: world 1 gives 1, Default;
            // world 2 gives 2, Fire; world 3 gives 0, Grey.
            Assert.Equal(new[] { GameModeThemeId.Grey, GameModeThemeId.Default, GameModeThemeId.Fire }[world % 3], GameModeThemeManager.instance.currentTheme.id);
            Scenes.Press("Back");
            Engine.Run(0.5f);
            // After each world, Back restores the Default theme and shows the mode picker.
            Assert.Equal(GameModeThemeId.Default, GameModeThemeManager.instance.currentTheme.id);
            Assert.True(GameModesPanelController.instance.gameObject.activeInHierarchy);
        }
    }

    /// <summary>
    /// A start with the server stand-in serving the dataset and the bundles, world 1 won, world 2's levels shown and
    /// level 51 tapped: its bundle is not shipped, so the level loader prompts its download.
    /// </summary>
    static AssetBundleDownloadPanelController StartAndTapLevel51(string dir)
    {
        // A new process and Program.Start on the same folder make each call a full start, which
        // lets the second call find the bundle cached by the first.
        TestGame.NewProcess();
        Assert.True(Program.Start(dir));
        // Levels 1 to 50 get 3-star records, saved before World2 is pressed; Item(51) then has to
        // exist in the list.
        for (int level = 1; level <= 50; level++) GameDataManager.gameData.SetLevelRecord(level, 3, 100);
        GameDataManager.Save();
        Scenes.Press("World2");
        Engine.Run(0.5f);
        Scenes.Tap(Item(51));
        Engine.Run(0.5f);
        return AssetBundleDownloadPanelController.instance;
    }

    [Fact]
    public void LevelOfAWorldNotShippedIsDownloadedThenLoadedFromTheCacheAtTheNextStart()
    {
        string dir = TestGame.Fresh();
        using (var server = new GameServer())
        {
            // The server answers the online content for the running version and serves the bundle
            // itself.
            Scenes.ServeOnlineContent(server, Application.version);
            Scenes.ServeBundle(server);
            AssetBundleDownloadPanelController download = StartAndTapLevel51(dir);
            Assert.Equal(ViewState.Shown, download.viewState);
            Assert.Equal(AssetBundleDownloadPanelController.State.DownloadPrompt, download.currentState);
            // The download prompt shows in place of the level info panel, which stays closed.
            Assert.Equal(ViewState.Closed, Object.FindObjectOfType<LevelSelectionPanelController>().levelInfoPanelController.viewState);
            Scenes.Press("ButtonAcceptDownload");
            // StepUntilOnline advances until the download reaches DownloadCompleted; the assertion
            // fails if it never does.
            Assert.True(Scenes.StepUntilOnline(() => download.currentState == AssetBundleDownloadPanelController.State.DownloadCompleted));
            Scenes.Press("ButtonCompleteDownload");
            Engine.Run(0.5f);
            Scenes.Press("StartLevel");
            Assert.True(Scenes.RunUntil("World_2_Level_1"));

            // The next start on the same folder loads the bundle from the cache: no prompt, no download.
            int served = server.Requests.Length;
            download = StartAndTapLevel51(dir);
            // With the bundle cached the prompt stays closed.
            Assert.Equal(ViewState.Closed, download.viewState);
            Scenes.Press("StartLevel");
            Assert.True(Scenes.RunUntil("World_2_Level_1"));
            Assert.DoesNotContain(server.Requests.Skip(served), r => r.StartsWith("/cache/bundle/"));
        }
        TestGame.NewProcess();
    }

    [Fact]
    public void SceneInABundleLoadsOnlyWhileItsBundleIsLoaded()
    {
        Assert.True(Program.Start(TestGame.Fresh()));
        // Loading a world 3 scene before its bundle is loaded leaves level selection current after
        // a step, while a world 1 scene loads directly.
        SceneManager.LoadScene("World_3_Level_1");
        Engine.Step();
        Assert.Equal("LevelSelection", Scenes.current);
        SceneManager.LoadScene("World_1_Level_1");
        Assert.True(Scenes.RunUntil("World_1_Level_1"));
    }

    [Fact]
    public void CorruptBundleFailsToLoadAndIsNotCachedTheRetryDownloadsTheGoodOne()
    {
        string dir = TestGame.Fresh();
        using (var server = new GameServer())
        {
            Scenes.ServeOnlineContent(server, Application.version);
            Scenes.ServeCorruptBundle(server, 5);
            AssetBundleDownloadPanelController download = StartAndTapLevel51(dir);
            Scenes.Press("ButtonAcceptDownload");
            Assert.True(Scenes.StepUntilOnline(() => download.currentState == AssetBundleDownloadPanelController.State.DownloadFailed));
            // The failed download leaves nothing cached under the same name and version the good
            // bundle fills later, and the scene's bundle is not loaded.
            Assert.False(Caching.IsVersionCached("5", 1));
            Assert.False(GameBundleManager.IsSceneBundleLoaded("World_2_Level_1"));

            // Serving the good bundle before the retry lets the same panel complete the download
            // and cache it.
            Scenes.ServeBundle(server);
            Scenes.Press("ButtonRetryDownload");
            Assert.True(Scenes.StepUntilOnline(() => download.currentState == AssetBundleDownloadPanelController.State.DownloadCompleted));
            Assert.True(Caching.IsVersionCached("5", 1));
            Scenes.Press("ButtonCompleteDownload");
            Engine.Run(0.5f);
            Scenes.Press("StartLevel");
            Assert.True(Scenes.RunUntil("World_2_Level_1"));
        }
        TestGame.NewProcess();
    }

    [Theory]
    [InlineData(30, true)]
    [InlineData(29, false)]
    public void BeatenPlayerRevivesOnlyWithEnoughCron(int cron, bool revives)
    {
        TestGame.Fresh();
        // The later asserts treat this amount as the whole balance, so the rows sit on either side
        // of the revival cost of 30.
        GameDataManager.gameData.AddCurrency(cron);
        TestGame.Load("World_1_Level_2");
        WaitForStart();
        var soldier = GameObject.Find("CodeSoldier1").GetComponent<EnemyCodeSoldier_Baton>();
        Touch(soldier, Player.mainCollider);
        // Each round waits up to 300 frames for the soldier's attack state, swings it at the
        // player and lets 1 s pass, until hp reaches 0.
        while (Player.hp > 0)
        {
            for (int i = 0; i < 300 && !(soldier.stateMachine.currentState is EnemyCodeSoldierState_Baton_Attack); i++) Engine.Step(1f / 30f);
            Program.SwingAt(soldier, Player.mainCollider);
            Engine.Run(1f);
        }
        Assert.Equal(GameState.GameOver, GameManager.instance.gameState);
        Assert.Equal(30, GameManager.instance.currentRevivalCost);

        var revival = ((GameOverViewController)GameUIManager.instance.gameLoseView).revivalViewController;
        var states = new System.Collections.Generic.List<GameState>();
        // Records every state change from the revival on.
        GameManager.instance.GameStateChangedEvent += states.Add;
        Scenes.Tap(revival.buttonYes);
        // Running past the decision timer settles the outcome: with 30 cron the cost leaves 0 and
        // the game passes Ready then Started; with 29 nothing is taken and the state does not
        // change.
        Engine.Run(revival.decisionTimerDuration + 0.5f);
        Assert.Equal(revives ? 0 : cron, (int)GameDataManager.gameData.currency);
        Assert.Equal(revives ? new[] { GameState.Ready, GameState.Started } : new GameState[0], states);
        if (!revives) return;

        Win(2);
        // After the revival and a win hp is full, one revival is counted and the record holds 2
        // stars.
        Assert.Equal(Player.hpMax, Player.hp);
        Assert.Equal(1, GameManager.instance.revivalCount);
        Assert.Equal(2, GameDataManager.gameData.GetLevelRecord(2).stars);
    }

    [Theory]
    [InlineData(10, 3)]
    [InlineData(50, 2)]
    [InlineData(85, 1)]
    public void StarsAndScoreComeFromTheClearTime(float seconds, int stars)
    {
        TestGame.Fresh();
        TestGame.Load("World_1_Level_3");
        // No crons are collected, so only the seconds differ between rows: 10 s gives 3 stars, 50
        // s gives 2, 85 s gives 1.
        Win(0, seconds);

        var gameManager = (LevelModeGameManager)GameManager.instance;
        float benchmark = LevelInfoManager.GetLevelResultBenchmark(3).clearTime;
        // Score is the benchmark time times the per-second score, less the timeout penalty for
        // each second past the benchmark, rounded and floored at 0; finishing under the benchmark
        // leaves only the first term.
        float timeScore = benchmark * gameManager.timeScorePerSecond - gameManager.timeOutPenaltyPerSecond * Mathf.Max(0f, gameManager.levelClearTime - benchmark);
        LevelRecord record = GameDataManager.gameData.GetLevelRecord(3);
        Assert.Equal(stars, record.stars);
        Assert.Equal(Mathf.Max(0, Mathf.RoundToInt(timeScore)), record.score);
    }

    [Fact]
    public void WorseReplayKeepsTheBetterRecord()
    {
        TestGame.Fresh();
        TestGame.Load("World_1_Level_1");
        Win(2);
        // Cloned before the replay, so the comparison still holds if the stored record object is
        // updated in place.
        LevelRecord best = GameDataManager.gameData.GetLevelRecord(1).Clone();

        // The level is already current, so RunUntil alone could pass before the reload; the entry
        // count marks where the replay's entry must appear.
        int entered = Scenes.entered.Count;
        Scenes.Tap("ResultReplay");
        // Waits up to 300 frames until the level shows up in the entered list past that count,
        // meaning it was entered again.
        for (int i = 0; i < 300 && Scenes.entered.LastIndexOf("World_1_Level_1") < entered; i++) Engine.Step(1f / 30f);
        Assert.True(Scenes.RunUntil("World_1_Level_1"));
        // The replay collects no crons and takes 90 s, a worse run; the record keeps the earlier
        // stars and score, and no new-highscore label shows.
        Win(0, 90f);
        LevelRecord record = GameDataManager.gameData.GetLevelRecord(1);
        Assert.Equal(3, best.stars);
        Assert.Equal(best.stars, record.stars);
        Assert.Equal(best.score, record.score);
        Assert.False(Object.FindObjectOfType<LevelResultViewController>().labelNewHighscore.gameObject.activeSelf);
    }

    [Fact]
    public void SmallRecoveryFromTheItemMenuRestoresHpAndItsStockGoesDownInTheSave()
    {
        TestGame.Fresh();
        TestGame.Load("World_1_Level_3");
        WaitForStart();
        var soldier = GameObject.Find("CodeSoldier1").GetComponent<EnemyCodeSoldier_Baton>();
        Touch(soldier, Player.mainCollider);
        // Waits for the soldier's attack state; one swing then costs the player 1 hp.
        for (int i = 0; i < 300 && !(soldier.stateMachine.currentState is EnemyCodeSoldierState_Baton_Attack); i++) Engine.Step(1f / 30f);
        Program.SwingAt(soldier, Player.mainCollider);
        Engine.Run(1f);
        Assert.Equal(Player.hpMax - 1, Player.hp);

        Scenes.Tap("ItemMenuButton");
        Engine.Run(0.5f);
        // The item menu pauses the game; using an item closes the menu and unpauses.
        Assert.True(GameManager.instance.isPaused);
        Scenes.Tap(Object.FindObjectsOfType<InGameItemMenuListItem>().First(i => i.data.itemId == "SmallRecovery"));
        Engine.Run(0.5f);
        Assert.Equal(Player.hpMax, Player.hp);
        Assert.Equal(ViewState.Closed, InGameItemMenuController.instance.viewState);
        Assert.False(GameManager.instance.isPaused);

        Win(0);
        // Reloading the save from disk shows the lowered stock was written, leaving 2.
        GameDataManager.Load();
        Assert.Equal(2, GameDataManager.gameData.playerInventory.GetItem("SmallRecovery").quantity);
    }

    [Fact]
    public void GadgetDraggedIntoASlotFromTheGadgetMenuFiresFromItsHudButton()
    {
        TestGame.Fresh();
        TestGame.Load(Scenes.MissionMerdeka2017);
        WaitForStart();
        Touch(GameObject.Find("TrapTrigger").transform, Player.mainCollider);
        // Up to 900 frames, 30 s, until the trap event ends, control passes to CharacterId.Alicia,
        // input is enabled and the character is grounded.
        for (int i = 0; i < 900 && (GameEventManager.instance.isProcessingEvent || Player.characterId != CharacterId.Alicia || !GameInput.instance.enableInput || !Player.playerCharacterController.isGrounded); i++) Engine.Step(1f / 30f);
        Assert.Equal(CharacterId.Alicia, Player.characterId);

        Scenes.Tap("GadgetMenuButton");
        Engine.Run(0.5f);
        var menu = GadgetMenuController.instance;
        GadgetMenuItem[] items = menu.menuItemContainer.GetComponentsInChildren<GadgetMenuItem>();
        // Dragging LightningBall onto slot 2 leaves slot 0 empty and also writes slot 2 into the
        // character's saved gadgets.
        Program.DragToSlot(items.First(i => i.gadgetId == GadgetId.LightningBall), menu.gadgetSlots[2]);
        Assert.Null(Player.actionController.GetEquippedGadget(0));
        Assert.Equal(GadgetId.LightningBall, Player.actionController.GetEquippedGadget(2).gadgetId);
        Assert.Equal(GadgetId.LightningBall, GameDataManager.gameData.GetPlayerStatsData(CharacterId.Alicia).equippedGadgets[2]);
        Scenes.Tap("WeaponMenuTab");
        Engine.Run(0.5f);
        // Switching to the weapon tab keeps the game paused; only closing the menu resumes it.
        Assert.True(GameManager.instance.isPaused);
        Scenes.Tap("CloseEquipmentMenu");
        Engine.Run(0.5f);
        Assert.False(GameManager.instance.isPaused);

        GadgetButton button = Object.FindObjectsOfType<GadgetButton>().First(b => b.gadgetIndex == 2);
        // Holding the slot 2 HUD button for 0.3 s and releasing it fires a LightningBall owned by
        // the player within one frame.
        button.OnPointerDown();
        Engine.Run(0.3f);
        button.OnPointerUp();
        Engine.Step(1f / 30f);
        Assert.Contains(Object.FindObjectsOfType<LightningBall>(), b => b.ownerEntity == Player);
    }

    [Fact]
    public void YoyoHookPullsThePlayerToAHookPointAndStunsTheSoldierItHooks()
    {
        TestGame.Fresh();
        // Unlock and equip go into the game data before the level loads, so the level starts with
        // the hook on its first button.
        GameDataManager.gameData.UnlockGadget(GadgetId.YoyoHook);
        GameDataManager.gameData.GetPlayerStatsData(CharacterId.Ali).equippedGadgets[0] = GadgetId.YoyoHook;
        TestGame.Load("World_1_Level_4");
        WaitForStart();
        GadgetButton button = Object.FindObjectsOfType<GadgetButton>().First(b => b.gadgetIndex == 0);
        Transform point = GameObject.Find("HookPoint").transform;
        // Hooking the HookPoint's collider pulls the player within 1 unit of it.
        Program.FireYoyoHook(button, point.GetComponent<Collider>());
        Assert.True((point.position - Player.transform.position).magnitude < 1f);

        var soldier = GameObject.Find("CodeSoldier1").GetComponent<EnemyCodeSoldier>();
        // From 4 units away, a hook on the soldier stuns it and brings the two within 2 units.
        Program.RunTo(soldier.transform, 4f);
        Program.FireYoyoHook(button, soldier.mainCollider, 0.3f);
        Assert.True(soldier.statusEffectController.HasEffect<StatusEffect_Stun>());
        Assert.True((soldier.transform.position - Player.transform.position).magnitude < 2f);
    }
}
