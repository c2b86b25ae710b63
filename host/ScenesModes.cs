using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Pathfinding;

/// <summary>
/// The game modes: the mode picker with the arena and ranked mission menus (added to level selection), the
/// friends' ranking, the arena, the ranked mission levels and the special event missions.
/// </summary>
public static partial class Scenes
{
    static partial void RegisterModeScenes()
    {
        SceneManager.sceneLoaded -= OnModeSceneLoaded;
        SceneManager.sceneLoaded += OnModeSceneLoaded;
        SceneManager.Register(ProjectConstants.Scenes.RANKING, BuildRanking);
        SceneManager.Register(ProjectConstants.Scenes.ARENA, BuildArena);
        for (int level = 1; level <= 30; level++)
            SceneManager.Register(RankedMissionInfoManager.GetLevelSceneName(level), BuildRankedMission);
        SceneManager.Register(ProjectConstants.Scenes.MISSION_ELLATEC2018, BuildMissionELLATEC2018);
        SceneManager.Register(ProjectConstants.Scenes.MISSION_RAYA2019, BuildMissionRaya2019);
        SceneManager.Register(ProjectConstants.Scenes.MISSION_RAYA2018, BuildMissionRaya2018);
        SceneManager.Register(MissionMerdeka2017, BuildMissionMerdeka2017);
        Resources.Register("Players/Prefabs/PlayerAlicia", BuildPlayerAlicia);
        Resources.Register("Gadgets/Prefabs/LightningBall", BuildLightningBallGadget);
        Resources.Register(ProjectConstants.Resources.GAME_OVER_EVENT, () => Add<GameOverEvent>("GameOverEvent").gameObject);
    }

    // Level selection is built by its own builder; the mode picker and the mode menus are added to it here.
    static void OnModeSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "LevelSelection") Engine.Build(BuildGameModes);
    }

    static PlayerCronPanelController AddCronPanel(string name, Transform parent)
    {
        var panel = LevelView<PlayerCronPanelController>(name, parent);
        panel.textCronCount = Add<Text>("CronCount", panel.transform);
        return panel;
    }

    static GameObject ModeChild(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    // The mode picker of level selection gets the arena and ranked mission menus and the special mode buttons.
    static void BuildGameModes()
    {
        if (UnityEngine.Object.FindObjectOfType<GameModeThemeManager>() == null)
            Add<GameModeThemeManager>("GameModeThemeManager").themes = new[] { new GameModeTheme { id = GameModeThemeId.Default } };
        var modes = UnityEngine.Object.FindObjectOfType<GameModesPanelController>();
        if (modes == null)
        {
            modes = Add<GameModesPanelController>("GameModesPanel");
            modes.cronPanelController = AddCronPanel("CronPanel", modes.transform);
            modes.gameModeViews = UnityEngine.Object.FindObjectsOfType<LevelSelectionPanelController>();
        }
        var arena = BuildArenaModePanel();
        var ranked = BuildRankedMissionPanel();
        var views = new System.Collections.Generic.List<GameModeViewController>(modes.gameModeViews) { arena, ranked };
        modes.gameModeViews = views.ToArray();

        AddModeButton<GameModeData_ArenaMode>("ArenaModeButton", modes.transform, GameMode.ArenaMode);
        AddModeButton<GameModeData_RankedMissionMode>("RankedMissionModeButton", modes.transform, GameMode.RankMissionMode);
        AddModeButton<GameModeData_HariRayaSpecial>("MissionRaya2018Button", modes.transform, GameMode.Custom).sceneName = ProjectConstants.Scenes.MISSION_RAYA2018;
        AddModeButton<GameModeData_HariRayaSpecial>("MissionRaya2019Button", modes.transform, GameMode.Custom).sceneName = ProjectConstants.Scenes.MISSION_RAYA2019;
        AddModeButton<GameModeData_MissionMerdeka>("MissionELLATEC2018Button", modes.transform, GameMode.Custom).sceneName = ProjectConstants.Scenes.MISSION_ELLATEC2018;
        AddModeButton<GameModeData_MissionMerdeka>("MissionMerdeka2017Button", modes.transform, GameMode.Custom).sceneName = MissionMerdeka2017;
        LevelButton("RankingButton", modes.transform, () => GameSceneManager.GoToScene(ProjectConstants.Scenes.RANKING));
    }

    static T AddModeButton<T>(string name, Transform parent, GameMode gameMode) where T : GameModeData
    {
        var data = ScriptableObject.CreateInstance<T>();
        data.gameMode = gameMode;
        var button = Add<GameModeButton>(name, parent);
        button.gameModeData = data;
        button.labelLock = ModeChild("LabelLock", button.transform);
        button.onClick.AddListener(button.OnClick);
        return data;
    }

    static ArenaModePanelController BuildArenaModePanel()
    {
        var panel = LevelView<ArenaModePanelController>("ArenaModePanel", null);
        panel.gameMode = GameMode.ArenaMode;
        Transform t = panel.transform;

        var menu = Add<ArenaMenuPanelController>("ArenaMenuPanel", t);
        var info = LevelView<ArenaInfoPanelController>("ArenaInfoPanel", menu.transform);
        info.textClearedRound = Add<Text>("ClearedRound", info.transform);
        info.textTimeUsed = Add<Text>("TimeUsed", info.transform);
        info.textScore = Add<Text>("Score", info.transform);
        info.textLevel = Add<Text>("Level", info.transform);
        info.expBar = Add<Image>("ExpBar", info.transform);
        var ranking = LevelView<ArenaRankingPanelController>("ArenaRankingPanel", menu.transform);
        ranking.facebookLoginPanelController = BuildFacebookLoginPanel(ranking.transform);
        ranking.loadingViewController = LevelView<LoadingViewController>("LoadingView", ranking.transform);
        ranking.rankingItemListController = BuildRankingItemList(ranking.transform);
        menu.arenaInfoPanelController = info;
        menu.arenaRankingPanelController = ranking;
        menu.viewControllers = new UIViewController[] { info, ranking };
        menu.initialSelectedToggle = AddMenuToggle("InfoToggle", menu, info);
        AddMenuToggle("RankingToggle", menu, ranking);

        var selection = Add<ArenaSelectionPanelController>("ArenaSelectionPanel", t);
        selection.textArenaName = Add<Text>("ArenaName", selection.transform);
        selection.imageArenaPreview = Add<Image>("ArenaPreview", selection.transform);

        var characters = Add<ArenaCharacterSelectionPanelController>("ArenaCharacterSelectionPanel", t);
        characters.imageSelection = Add<Image>("Selection", characters.transform);
        characters.buttonPrevious = LevelButton("PreviousCharacterButton", characters.transform, characters.SelectPreviousCharacter);
        characters.buttonNext = LevelButton("NextCharacterButton", characters.transform, characters.SelectNextCharacter);

        var entrance = LevelView<ArenaEntranceDialogController>("ArenaEntranceDialog", t);
        entrance.playerCronPanelController = AddCronPanel("CronPanel", entrance.transform);
        entrance.textEntranceFee = Add<Text>("EntranceFee", entrance.transform);
        entrance.buttonStart = LevelButton("ArenaStartButton", entrance.transform, entrance.EnterArena);
        LevelButton("ArenaEntranceCloseButton", entrance.transform, entrance.Close);

        panel.arenaMenuPanelController = menu;
        panel.arenaSelectionPanelController = selection;
        panel.arenaCharacterSelectionPanelController = characters;
        panel.arenaEntranceDialogController = entrance;
        LevelButton("ArenaEnterButton", t, panel.PromptEnterArena);
        LevelButton("ArenaBackButton", t, panel.Back);
        return panel;
    }

    static Toggle AddMenuToggle(string name, ArenaMenuPanelController menu, UIViewController target)
    {
        var toggle = Add<Toggle>(name, menu.transform);
        toggle.gameObject.AddComponent<ArenaMenuToggleTag>().targetViewController = target;
        toggle.onValueChanged.AddListener(on => menu.OnMenuToggle(toggle));
        return toggle;
    }

    static RankedMissionPanelController BuildRankedMissionPanel()
    {
        var panel = LevelView<RankedMissionPanelController>("RankedMissionPanel", null);
        panel.gameMode = GameMode.RankMissionMode;
        Transform t = panel.transform;

        var characters = Add<RankedMissionCharacterSelectionPanelController>("RankedMissionCharacterPanel", t);
        characters.characterIcons = new[] { Add<Image>("Character1", characters.transform), Add<Image>("Character2", characters.transform), Add<Image>("Character3", characters.transform) };

        var list = Add<RankedMissionListController>("RankedMissionList", t);
        list.listItemContainer = list.transform;
        list.listItemPrefab = Engine.BuildAsset(() =>
        {
            var item = Add<RankedMissionListItem>("RankedMissionListItem");
            Transform i = item.transform;
            item.contentReady = ModeChild("ContentReady", i);
            item.contentNotAvailable = ModeChild("ContentNotAvailable", i);
            item.canvasGroup = item.gameObject.AddComponent<CanvasGroup>();
            item.selectionIndicator = ModeChild("SelectionIndicator", i);
            item.completedIndicator = ModeChild("CompletedIndicator", i);
            item.iconDownload = ModeChild("IconDownload", i);
            item.missionTitleText = Add<Text>("MissionTitle", item.contentReady.transform);
            item.missionDetailsText = Add<Text>("MissionDetails", item.contentReady.transform);
            item.clearRequirementText = Add<Text>("ClearRequirement", item.contentReady.transform);
            item.progressPanel = ModeChild("ProgressPanel", item.contentReady.transform);
            item.currentProgressText = Add<Text>("CurrentProgress", item.progressPanel.transform);
            item.background = Add<Image>("Background", i);
            return item.gameObject;
        }).GetComponent<RankedMissionListItem>();

        var rewards = Add<RankedMissionRewardPanelController>("RankedMissionRewardPanel", t);
        rewards.textRewards = Add<Text>("Rewards", rewards.transform);

        var ranking = Add<RankedMissionRankingController>("RankedMissionRanking", t);
        ranking.previousButton = LevelButton("PreviousRankButton", ranking.transform, ranking.SelectPreviousRank);
        ranking.nextButton = LevelButton("NextRankButton", ranking.transform, ranking.SelectNextRank);
        ranking.rankLabelText = Add<Text>("RankLabel", ranking.transform);

        panel.rankedMissionCharacterSelectionPanelController = characters;
        panel.rankedMissionListController = list;
        panel.rankedMissionRewardPanelController = rewards;
        panel.rankedMissionRankingController = ranking;
        panel.goButton = LevelButton("RankedMissionGoButton", t, panel.StartLevel);
        LevelButton("RankedMissionBackButton", t, panel.Back);
        return panel;
    }

    static FacebookLoginPanelController BuildFacebookLoginPanel(Transform parent)
    {
        var login = Add<FacebookLoginPanelController>("FacebookLoginPanel", parent);
        login.viewAnimator = login.gameObject.AddComponent<Animator>();
        LevelButton("FacebookLoginButton", login.transform, login.Login);
        LevelButton("FacebookSkipButton", login.transform, login.Close);
        return login;
    }

    static RankingItemListController BuildRankingItemList(Transform parent)
    {
        var list = Add<RankingItemListController>("RankingItemList", parent);
        list.scroller = Add<ScrollRect>("Scroller", list.transform);
        list.itemContainer = list.scroller.transform;
        list.listItemPrefab = Engine.BuildAsset(() =>
        {
            var item = Add<RankingListItem>("RankingListItem");
            Transform i = item.transform;
            item.textName = Add<Text>("Name", i);
            item.textScore = Add<Text>("Score", i);
            item.textRank = Add<Text>("Rank", i);
            item.imagePicture = Add<RawImage>("Picture", i);
            item.topRankGradient = Add<Image>("TopRankGradient", i);
            item.currentUserScoreOutline = Add<Image>("CurrentUserScoreOutline", i);
            item.selectionHighlight = Add<Image>("SelectionHighlight", i);
            item.canvasGroup = item.gameObject.AddComponent<CanvasGroup>();
            return item.gameObject;
        }).GetComponent<RankingListItem>();
        return list;
    }

    static void BuildRanking()
    {
        var panel = Add<RankingPanelController>("RankingPanel");
        Transform t = panel.transform;
        panel.facebookLoginPanelController = BuildFacebookLoginPanel(t);
        panel.loadingViewController = LevelView<LoadingViewController>("LoadingView", t);
        panel.rankingItemListController = BuildRankingItemList(t);
        var details = LevelView<RankingDetailsPanelController>("RankingDetailsPanel", t);
        details.textName = Add<Text>("Name", details.transform);
        details.textScore = Add<Text>("Score", details.transform);
        details.textRank = Add<Text>("Rank", details.transform);
        details.buttonShare = LevelButton("ShareButton", details.transform, details.Share);
        panel.rankingDetailsPanelController = details;
        LevelButton("RankingMyScoreButton", t, panel.SelectCurrentUserScore);
        LevelButton("RankingBackButton", t, () => GameSceneManager.GoToScene("LevelSelection"));
    }

    /// <summary>The countdown of the in-level UI (arena time, ranked time attack).</summary>
    static CountdownTimer AddCountdownTimer(GameUIManager ui)
    {
        var timer = Add<CountdownTimer>("CountdownTimer", ui.transform);
        timer.background = timer.gameObject.AddComponent<Image>();
        timer.textTimer = Add<Text>("TextTimer", timer.transform);
        timer.gameObject.SetActive(false);
        ui.countdownTimer = timer;
        return timer;
    }

    /// <summary>
    /// The arena: the arena game manager and the in-level UI of a play scene (its player comes from the arena's
    /// level manager, at the platform's warp point), the platform, the rounds and waves of the arena's level data
    /// with an enemy for each enemy id there, the round intro, and the result after the game over.
    /// </summary>
    static void BuildArena()
    {
        BuildGameplay<ArenaModeGameManager>();
        UnityEngine.Object.DestroyImmediate(GameObject.Find("PlayerSpawner"));
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        AddCountdownTimer(ui);

        Add<ArenaLevelDataManager>("ArenaLevelDataManager");

        var platforms = Add<ArenaPlatformManager>("ArenaPlatformManager");
        platforms.platformPrefabs = new[] { Engine.BuildAsset(() =>
        {
            var platform = Add<ArenaPlatform>("ArenaPlatform");
            platform.type = ArenaPlatformType.None;
            platform.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f * ArenaPlatformManager.StandardPlatformRadius, 1f, 2f * ArenaPlatformManager.StandardPlatformRadius);
            platform.warpPoint = Add<CollisionMessageRelay>("WarpPoint", platform.transform).transform;
            platform.warpPoint.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            platform.warpPoint.gameObject.SetActive(false);
            return platform.gameObject;
        }).GetComponent<ArenaPlatform>() };

        var enemies = Add<ArenaEnemyManager>("ArenaEnemyManager");
        enemies.enemyContainer = ModeChild("Enemies", null).transform;
        enemies.enemyHPUpgradeInfo = new UpgradeInfo { baseLevel = 0, limit = 100, costIncrement = 1 };
        var enemyIds = new System.Collections.Generic.List<EnemyId>();
        foreach (ArenaRoundInfo round in ArenaLevelDataManager.LoadLevelData(ArenaLevelDataManager.LoadLevelDataAsset(ArenaId.HexZone)).roundInfoList)
            foreach (EnemyWaveSet set in round.enemyWaveSets)
                foreach (EnemyWaveInfo wave in set.waveInfoList)
                    foreach (EnemySpawnInfo spawn in wave.spawnInfoList)
                        if (!enemyIds.Contains(spawn.enemyId)) enemyIds.Add(spawn.enemyId);
        enemies.enemyPrefabs = enemyIds.ConvertAll(id => (Enemy)Engine.BuildAsset(() =>
        {
            var enemy = BuildCodeSoldier(id.ToString(), Vector3.forward);
            enemy.enemyId = id;
            return enemy.gameObject;
        }).GetComponent<Enemy>()).ToArray();

        var levels = Add<ArenaLevelManager>("ArenaLevelManager");
        levels.arenaRoundContainer = ModeChild("Rounds", null).transform;
        levels.arenaRoundPrefab = Engine.BuildAsset(() => Add<ArenaRound>("ArenaRound").gameObject).GetComponent<ArenaRound>();
        levels.enemyWavePrefab = Engine.BuildAsset(() => Add<ArenaEnemyWave>("ArenaEnemyWave").gameObject).GetComponent<ArenaEnemyWave>();
        levels.roundDelay = 2f;
        var intro = LevelView<ArenaRoundIntroPanelController>("ArenaRoundIntroPanel", ui.transform);
        intro.textRound = Add<Text>("TextRound", intro.transform);
        intro.autoClose = true;
        levels.arenaRoundIntroPanel = intro;

        var entrance = LevelView<ArenaEntranceDialogController>("ArenaEntranceDialog", ui.transform);
        entrance.textEntranceFee = Add<Text>("EntranceFee", entrance.transform);
        entrance.buttonStart = LevelButton("ArenaStartButton", entrance.transform, entrance.EnterArena);
        LevelButton("ArenaEntranceCloseButton", entrance.transform, entrance.Close);

        var result = LevelView<ArenaResultViewController>("ArenaResultView", ui.transform);
        result.arenaEntranceDialogController = entrance;
        result.levelUpPanelController = LevelView<UIViewController>("LevelUpPanel", result.transform);
        result.levelUpPanelController.autoClose = true;
        result.textClearedRound = Add<Text>("TextClearedRound", result.transform);
        result.textTimeUsed = Add<Text>("TextTimeUsed", result.transform);
        result.textScore = Add<Text>("TextScore", result.transform);
        result.textLevel = Add<Text>("TextLevel", result.transform);
        result.expBar = Add<Image>("ExpBar", result.transform);
        result.playerPortrait = Add<Image>("PlayerPortrait", result.transform);
        result.playerPortraitShadow = Add<Image>("PlayerPortraitShadow", result.transform);
        result.music = AudioClip.Create("ArenaResult", 44100, 1, 44100, false);
        result.backgroundMusic = AudioClip.Create("ArenaResultBackground", 44100, 1, 44100, false);
        result.buttonReplay = LevelButton("ArenaReplay", result.transform, result.Replay);
        LevelButton("ArenaQuit", result.transform, result.Quit);

        var lose = (GameOverViewController)ui.gameLoseView;
        var arenaLose = LevelView<ArenaGameOverViewController>("ArenaGameOverView", ui.transform);
        arenaLose.revivalViewController = lose.revivalViewController;
        arenaLose.resultViewController = result;
        UnityEngine.Object.DestroyImmediate(lose.gameObject);
        ui.gameLoseView = arenaLose;
    }

    /// <summary>
    /// A ranked mission level: a play scene with the ranked game and mission managers (the mission comes from the
    /// ranked mission data of the scene), two code soldiers, two cron blocks and the goal; its win shows the ranked result.
    /// </summary>
    static void BuildRankedMission()
    {
        BuildGameplay<RankedMissionModeGameManager>();
        Add<RankedMissionMissionManager>("RankedMissionMissionManager").missionTypeBasedOnData = true;
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        AddCountdownTimer(ui);
        var objective = Add<ObjectivePanelController>("ObjectivePanel", ui.transform);
        objective.gameObject.SetActive(false);
        objective.background = objective.gameObject.AddComponent<Image>();
        objective.textObjective = Add<Text>("TextObjective", objective.transform);
        objective.textProgress = Add<Text>("TextProgress", objective.transform);
        ui.objectivePanel = objective;

        var result = LevelView<RankedMissionResultViewController>("RankedMissionResultView", ui.transform);
        result.textMissionTitle = Add<Text>("TextMissionTitle", result.transform);
        result.textScore = Add<Text>("TextScore", result.transform);
        result.textResult = Add<Text>("TextResult", result.transform);
        result.textCollectedCronCount = Add<Text>("TextCollectedCronCount", result.transform);
        result.textRewards = Add<Text>("TextRewards", result.transform);
        LevelButton("RankedResultReplay", result.transform, result.Replay);
        LevelButton("RankedResultContinue", result.transform, result.Continue);
        LevelButton("RankedResultQuit", result.transform, result.Quit);
        var win = (GameWinViewController)ui.gameWinView;
        win.showLevelResultView = false;
        win.showRankedMissionResultView = true;
        win.rankedMissionResultViewController = result;

        BuildCodeSoldier("CodeSoldier1", new Vector3(0f, 0f, 8f));
        BuildCodeSoldier("CodeSoldier2", new Vector3(3f, 0f, 12f));
        BuildCronBlock("CronBlock1", new Vector3(0f, 1f, 4f), 10);
        BuildCronBlock("CronBlock2", new Vector3(0f, 1f, 14f), 10);
        var goal = Add<LevelGoalTrigger>("LevelGoal");
        goal.transform.position = new Vector3(0f, 0f, 20f);
        goal.gameObject.AddComponent<BoxCollider>().isTrigger = true;
    }

    /// <summary>
    /// The ELLATEC 2018 mission: exam papers come off the spawner (the conveyor's end); the player's papers delivered
    /// to the three rooms score for the player, papers destroyed score for the opponents. All rooms full wins with a
    /// reward by the opponents' score; the opponents' score reaching its limit loses. Events: start, completed, failed
    /// and the ending back to level selection.
    /// </summary>
    static void BuildMissionELLATEC2018()
    {
        BuildGameplay<GameManager>();
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        var level = ModeChild("Level", null);
        Add<MissionELLATEC2018.ScoreManager>("ScoreManager");

        var papers = Add<PrefabSpawner>("ExamPaperSpawner", level.transform);
        papers.prefab = Engine.BuildAsset(() =>
        {
            var paper = Add<MissionELLATEC2018.ExamPaperProp>("ExamPaper");
            paper.hpMax = 1;
            paper.mainCollider = paper.gameObject.AddComponent<BoxCollider>();
            return paper.gameObject;
        }).transform;

        var switches = Add<MissionELLATEC2018.SwitchManager>("SwitchManager", level.transform);
        switches.timer = new FloatRange(5f, 10f);
        switches.switchableObjects = new SwitchableObjectGroup[7];
        for (int i = 0; i < 7; i++) switches.switchableObjects[i] = Add<SwitchableObjectGroup>("ConveyorSwitches" + (i + 1), level.transform);

        var counter = Add<MissionELLATEC2018.WinLoseCounter>("WinLoseCounter", level.transform);
        counter.destinationCounters = new MissionELLATEC2018.DestinationCounter[3];
        for (int i = 0; i < 3; i++)
        {
            var room = Add<MissionELLATEC2018.DestinationCounter>("Room" + (i + 1), level.transform);
            room.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            room.victoryCondition = counter;
            room.switchManagers = switches;
            room.counterEvent = 10f;
            counter.destinationCounters[i] = room;
        }
        switches.counterReachedChecking = counter.destinationCounters;

        var ending = Add<MissionELLATEC2018.Event_Ending>("Event_Ending");
        ending.rewardRank1 = new Reward(RewardType.Currency, "", 1000);
        ending.rewardRank2 = new Reward(RewardType.Currency, "", 500);
        ending.rewardRank3 = new Reward(RewardType.Currency, "", 250);
        ending.endingOverlay = LevelView<UIViewController>("EndingOverlay", ui.transform);
        ending.endingPanelController = LevelView<UIViewController>("EndingPanel", ui.transform);
        ending.winLoseCounter = counter;
        ending.level = level;
        var completed = Add<MissionELLATEC2018.Event_MissionCompleted>("Event_MissionCompleted");
        completed.event_Ending = ending;
        counter.event_MissionCompleted = completed;
        counter.event_MissionFailed = Add<MissionELLATEC2018.Event_MissionFailed>("Event_MissionFailed");
        Add<MissionELLATEC2018.Event_MissionStarted>("Event_MissionStarted").playOnStart = true;
    }

    static GameEventTrigger AddEventTrigger(string name, Transform parent, Vector3 position, GameEventObject eventObject)
    {
        var trigger = Add<GameEventTrigger>(name, parent);
        trigger.transform.position = position;
        trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        trigger.eventObject = eventObject;
        return trigger;
    }

    /// <summary>The Hari Raya level's common part: its level manager, the green packet panel and three green packets.</summary>
    static GameObject BuildRayaLevel()
    {
        BuildGameplay<GameManager>();
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        var level = ModeChild("Level", null);
        Add<RayaLevelManager>("RayaLevelManager", level.transform);
        Add<RayaGreenPacketPanelController>("GreenPacketPanel", ui.transform).textGreenPacketCount = Add<Text>("TextGreenPacketCount", ui.transform);
        for (int i = 0; i < 3; i++)
        {
            var packet = Add<RayaGreenPacket>("GreenPacket" + (i + 1), level.transform);
            packet.transform.position = new Vector3(0f, 1f, 4f + 5f * i);
            packet.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            packet.rendererVisibilityEventRelay = packet.gameObject.AddComponent<VisibilityEventRelay>();
            packet.rotator = packet.gameObject.AddComponent<AutoRotate>();
            packet.effects = ModeChild("Effects", packet.transform);
        }
        return level;
    }

    /// <summary>
    /// Hari Raya 2019: green packets on the way home, the nostalgic and raya moments on the way, and at home the wake
    /// and the ending, with the perfect reward (a costume) when every packet was collected.
    /// </summary>
    static void BuildMissionRaya2019()
    {
        var level = BuildRayaLevel();
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        AddEventTrigger("NostalgicTrigger", level.transform, new Vector3(0f, 0f, 6f), Add<Raya2019_Nostalgic>("Event_Nostalgic"));
        AddEventTrigger("RayaTrigger", level.transform, new Vector3(0f, 0f, 12f), Add<Raya2019_Raya>("Event_Raya"));
        var ending = Add<MissionHariRaya2019.HariRayaLevelEndingEvent_2019>("Event_Ending");
        ending.level = level;
        ending.endingPanelController = LevelView<UIViewController>("EndingPanel", ui.transform);
        ending.perfectReward = new Reward(RewardType.Equipment, "Ali_HariRaya_A", 1);
        ending.alternativePerfectReward = new Reward(RewardType.Currency, "", 1000);
        ending.standardReward = new Reward(RewardType.Currency, "", 500);
        ending.alternativeStandardReward = new Reward(RewardType.Currency, "", 250);
        AddEventTrigger("HomeTrigger", level.transform, new Vector3(0f, 0f, 20f), ending);
    }

    /// <summary>
    /// Hari Raya 2018: the race against the clock starts at once; green packets on the way and, at the tower, the
    /// ending with its rewards.
    /// </summary>
    static void BuildMissionRaya2018()
    {
        var level = BuildRayaLevel();
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        AddCountdownTimer(ui);
        // The race event stays after it has played: it ends the race when the clock runs out.
        var race = Add<MissionHariRaya2018.HariRayaLevelRaceStartEvent>("Event_RaceStart");
        race.playOnStart = true;
        race.destroyOnEnded = false;
        var ending = Add<MissionHariRaya2018.HariRayaLevelEndingEvent_2018>("Event_Ending");
        ending.level = level;
        ending.towerCameraRig = ModeChild("TowerCameraRig", level.transform).transform;
        ending.towerCameraRigAnimator = ending.towerCameraRig.gameObject.AddComponent<Animator>();
        ending.towerCameraRigAnimator.enabled = false;
        ending.towerCameraRig.gameObject.AddComponent<TowerCameraRigTransitions>().animator = ending.towerCameraRigAnimator;
        ending.towerAnimator = ModeChild("Tower", level.transform).AddComponent<Animator>();
        ending.endingPanelController = LevelView<UIViewController>("EndingPanel", ui.transform);
        ending.perfectReward = new Reward(RewardType.Equipment, "Ali_HariRaya_A", 1);
        ending.alternativePerfectReward = new Reward(RewardType.Currency, "", 1000);
        ending.standardReward = new Reward(RewardType.Currency, "", 500);
        ending.alternativeStandardReward = new Reward(RewardType.Currency, "", 250);
        AddEventTrigger("TowerTrigger", level.transform, new Vector3(0f, 0f, 20f), ending);
    }

    /// <summary>The scene of Mission Merdeka 2017 (its level intro and intro dialog go by this name in Resources).</summary>
    public const string MissionMerdeka2017 = "MissionMerdeka2017";

    /// <summary>
    /// A playable character as its prefab Players/Prefabs/Player + id holds it: the entity, its movement and actions,
    /// the animator controller <typeparamref name="TAnimator"/> on the model, and <paramref name="weapon"/> in hand.
    /// </summary>
    static PlayerEntity BuildModePlayer<TAnimator>(CharacterId id, PlayerWeapon weapon) where TAnimator : PlayerAnimatorController
    {
        var go = new GameObject("Player" + id);
        go.tag = "Player";
        var mover = go.AddComponent<CharacterController>();
        mover.center = new Vector3(0f, 1f, 0f);
        var body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        var physicsCollider = go.AddComponent<CapsuleCollider>();
        physicsCollider.enabled = false;
        go.AddComponent<TimeScaleController>();

        var entity = go.AddComponent<PlayerEntity>();
        entity.characterId = id;
        entity.entityTag = EntityTag.Player;
        entity.hpMax = 3;
        entity.mainCollider = mover;
        entity.virtualPadType = VirtualPadType.PlayerStandard;

        var character = go.AddComponent<PlayerCharacterController>();
        character.mover = mover;
        character.attachedRigidbody = body;
        character.physicsCollider = physicsCollider;
        character.groundCheckOrigin = ModeChild("GroundCheck", go.transform).transform;

        var action = go.AddComponent<PlayerActionController>();
        action.playerEntity = entity;
        action.playerCharacterController = character;
        action.gadgetContainer = ModeChild("Gadgets", go.transform).transform;

        var model = ModeChild("Model", go.transform);
        var animator = go.AddComponent<TAnimator>();
        animator.animator = model.AddComponent<Animator>();
        animator.entity = entity;
        animator.playerCharacterController = character;
        animator.playerActionController = action;

        weapon.transform.SetParent(go.transform, false);
        weapon.transform.localPosition = new Vector3(0f, 1f, 0.5f);
        weapon.weaponId = PlayerInfoManager.GetPlayerInfo(id).weaponId;
        weapon.targetDetector = weapon.gameObject.AddComponent<PlayerTargetDetector>();
        weapon.targetDetector.targetLayers = 1 << ProjectConstants.Layers.ENEMY;
        action.weaponContainer = weapon.transform;
        action.equippedWeapon = weapon;

        character.playerActionController = action;
        character.playerAnimatorController = animator;
        entity.characterController = character;
        entity.actionController = action;
        entity.animatorController = animator;
        return entity;
    }

    /// <summary>A projectile prefab: a small trigger that flies on by itself for its life.</summary>
    static T BuildModeProjectile<T>(string name, float speed) where T : Projectile
    {
        return Engine.BuildAsset(() =>
        {
            var projectile = Add<T>(name);
            projectile.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            projectile.autoMove = true;
            projectile.velocity = new Vector3(0f, 0f, speed);
            return projectile.gameObject;
        }).GetComponent<T>();
    }

    /// <summary>Alicia with her slingshot (its stone, and the fan of stones of a charged shot).</summary>
    static GameObject BuildPlayerAlicia()
    {
        var slingshot = new GameObject("Slingshot").AddComponent<SlingshotWeapon>();
        slingshot.chargeEffect = Add<ParticleSystem>("ChargeEffect", slingshot.transform);
        slingshot.secondaryChargeEffect = Add<ParticleSystem>("SecondaryChargeEffect", slingshot.transform);
        Projectile stone = BuildModeProjectile<Projectile>("SlingshotStone", 20f);
        slingshot.statsList = new[] { new SlingshotWeaponLevelStats { normalProjectilePrefab = stone, chargeProjectilePrefab = stone } };
        PlayerEntity alicia = BuildModePlayer<PlayerAnimatorController_Alicia>(CharacterId.Alicia, slingshot);
        ((PlayerAnimatorController_Alicia)alicia.animatorController).targetBoneForAimingRotation = ModeChild("AimingBone", alicia.transform).transform;
        return alicia.gameObject;
    }

    /// <summary>The lightning ball gadget: charged and released, its ball paralyzes what it hits.</summary>
    static GameObject BuildLightningBallGadget()
    {
        var gadget = Add<ChargeProjectileGadget>("LightningBall");
        gadget.gadgetId = GadgetId.LightningBall;
        gadget.firingPoint = ModeChild("FiringPoint", gadget.transform).transform;
        gadget.chargeEffect = ModeChild("ChargeEffect", gadget.transform);
        gadget.chargeEffect.SetActive(false);
        gadget.aimLine = Add<AimLine>("AimLine", gadget.transform);
        gadget.aimLine.lineRenderer = gadget.aimLine.gameObject.AddComponent<LineRenderer>();
        gadget.aimLine.gameObject.SetActive(false);
        var ball = BuildModeProjectile<LightningBall>("LightningBallProjectile", 15f);
        ball.statusAilments.Add(StatusAilmentType.Paralyze);
        ball.statusAilmentDuration = 3f;
        gadget.statsList = new[] { new ChargeProjectileGadgetLevelStats { projectilePrefab = ball, energyCost = 5f } };
        return gadget.gameObject;
    }

    static Door ModeDoor(string name, Transform parent, bool isOpened)
    {
        var door = Add<Door>(name, parent);
        door.isOpened = isOpened;
        return door;
    }

    static Transform ModePoint(string name, Transform parent, Vector3 position)
    {
        var point = ModeChild(name, parent).transform;
        point.position = position;
        return point;
    }

    /// <summary>An NPC behaviour (inactive until an event activates it) with the path mover it seeks with.</summary>
    static T AddNPCBehaviour<T>(string name, Transform parent) where T : NPCPlayerBehaviour
    {
        var npc = Add<T>(name, parent);
        npc.gameObject.AddComponent<AstarPathMover>().seeker = npc.gameObject.AddComponent<Seeker>();
        npc.gameObject.SetActive(false);
        return npc;
    }

    /// <summary>The code assault walker: it takes damage only while paralyzed, and explodes when destroyed.</summary>
    static EnemyCodeAssaultWalker BuildCodeAssaultWalker(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.layer = ProjectConstants.Layers.ENEMY;
        go.transform.position = position;
        var mover = go.AddComponent<CharacterController>();
        mover.center = new Vector3(0f, 2f, 0f);
        var walker = go.AddComponent<EnemyCodeAssaultWalker>();
        walker.enemyId = EnemyId.CodeAssaultWalker;
        walker.entityTag = EntityTag.Enemy;
        walker.hpMax = 10;
        walker.mainCollider = mover;
        walker.targetDetectionRangeTrigger = ModeChild("DetectionRange", go.transform).transform;
        walker.targetDetectionRangeTrigger.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        walker.SetTargetDetectionRange(15f);
        walker.statusEffectController = Add<StatusEffectController>("StatusEffects", go.transform);
        walker.objectFlasher = go.AddComponent<RendererFlasher>();
        var animation = Add<EnemyCodeAssaultWalkerAnimationController>("Model", go.transform);
        animation.animator = animation.gameObject.AddComponent<Animator>();
        walker.animationController = animation;
        walker.contactDamageTrigger = Add<DamageTrigger>("ContactDamage", go.transform);
        walker.contactDamageTrigger.ownerEntity = walker;
        walker.contactDamageTrigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        walker.coreObjectsGroup = ModeChild("Core", go.transform);
        walker.destructionExplosion = ModeChild("DestructionExplosion", go.transform);
        walker.destructionExplosion.SetActive(false);
        walker.beamWeapons = new ProjectileWeapon[0];
        walker.missileWeapons = new TrackingProjectileWeapon[0];
        walker.thrusters = new ParticleSystem[0];
        walker.groundSparks = new ParticleSystem[0];
        return walker;
    }

    /// <summary>
    /// Mission Merdeka (2017): Ali collects the MATA badges on the way and walks into the trap, where Alicia takes over.
    /// Her switch sets off the ambush (two waves of code soldiers, Ali fighting on inside the trap); the waves cleared,
    /// the trap and the colosseum open, and the code assault walker comes out. Alicia keeps away from it and paralyzes it
    /// with her lightning ball; destroyed, the ending gives the reward by the badges collected.
    /// </summary>
    static void BuildMissionMerdeka2017()
    {
        BuildGameplay<GameManager>();
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        ui.warningViewController = LevelView<WarningViewController>("WarningView", ui.transform);
        ui.warningViewController.background = ui.warningViewController.gameObject.AddComponent<Image>();
        Add<MissionMerdekaAnalytics>("MissionMerdekaAnalytics");
        var music = Add<BackgroundMusicController>("BackgroundMusic");
        music.musicClip = AudioClip.Create("MissionMerdeka", 44100, 1, 44100, false);
        var level = ModeChild("Level", null).transform;
        Add<SimulationLevelManager>("SimulationLevelManager");
        Add<MATABadgePanelController>("MATABadgePanel", ui.transform).textMATABadgeCount = Add<Text>("TextMATABadgeCount", ui.transform);
        for (int i = 0; i < 2; i++)
        {
            var badge = Add<MATABadge>("MATABadge" + (i + 1), level);
            badge.transform.position = new Vector3(0f, 1f, 3f + 3f * i);
            badge.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            badge.rendererVisibilityEventRelay = badge.gameObject.AddComponent<VisibilityEventRelay>();
            badge.rotator = badge.gameObject.AddComponent<AutoRotate>();
            badge.effects = ModeChild("Effects", badge.transform);
        }

        Door trapDoor = ModeDoor("TrapDoor", level, true);
        Door hallLeft = ModeDoor("HallDoor_Left", level, false);
        Door hallRight = ModeDoor("HallDoor_Right", level, false);
        Door switchAreaA = ModeDoor("SwitchAreaDoorA", level, false);
        Door switchAreaB = ModeDoor("SwitchAreaDoorB", level, false);
        Door bridgeEntrance = ModeDoor("ColosseumBridgeEntranceDoor", level, false);
        Door colosseumEntrance = ModeDoor("ColosseumEntranceDoor", level, false);

        // Alicia stands by the hall, out of play until Ali is trapped.
        PlayerEntity alicia = BuildPlayerAlicia().GetComponent<PlayerEntity>();
        alicia.transform.position = new Vector3(6f, 0.1f, 10f);
        alicia.transform.rotation = Quaternion.LookRotation(Vector3.left);
        alicia.gameObject.SetActive(false);

        var trap = Add<MissionMerdeka.MissionMerdekaEvent_Trap>("Event_Trap");
        trap.trapDoor = trapDoor;
        trap.hallDoor_Left = hallLeft;
        trap.hallDoor_Right = hallRight;
        trap.switchAreaDoorA = switchAreaA;
        trap.switchAreaDoorB = switchAreaB;
        trap.playerAlicia = alicia;
        trap.enemyArea = ModeChild("EnemyArea", level);
        AddEventTrigger("TrapTrigger", level, new Vector3(0f, 0f, 10f), trap);

        // The ambush: Alicia's switch, the enemy waves, Ali fighting on in the trap, then Alicia following him.
        var ambush = Add<MissionMerdeka.MissionMerdekaEvent_Ambush>("Event_Ambush");
        ambush.trapDoor = trapDoor;
        ambush.hallDoor_Left = hallLeft;
        ambush.hallDoor_Right = hallRight;
        ambush.colosseumBridgeEntranceDoor = bridgeEntrance;
        ambush.colosseumEntranceDoor = colosseumEntrance;
        ambush.npcBehavior_AliTrapped = AddNPCBehaviour<MissionMerdeka.NPCPlayerBehaviour_AliTrapped>("NPC_AliTrapped", level);
        ambush.npcPlayerBehaviour_AliciaFollow = AddNPCBehaviour<NPCPlayerBehaviour_Seek>("NPC_AliciaFollow", level);
        ambush.npcPlayerBehaviour_AliciaFollow.reachTargetDistance = 2f;
        ambush.enemyViewBlocker = ModeChild("EnemyViewBlocker", level);
        ambush.enemyViewBlocker.SetActive(false);
        var spawner = Add<EnemyWavesSpawner>("EnemyWavesSpawner", level);
        spawner.triggerOnStart = true;
        spawner.objectsToActivateOnCleared = new GameObject[0];
        spawner.waves = new EnemyWave[2];
        for (int w = 0; w < 2; w++)
        {
            var wave = Add<EnemyActivationWave>("Wave" + (w + 1), spawner.transform);
            wave.enemies = new Enemy[2];
            for (int e = 0; e < 2; e++)
            {
                wave.enemies[e] = BuildCodeSoldier("Wave" + (w + 1) + "_CodeSoldier" + (e + 1), new Vector3(4f + 4f * e, 0f, 14f + 2f * w));
                wave.enemies[e].transform.SetParent(wave.transform, true);
            }
            spawner.waves[w] = wave;
        }
        spawner.gameObject.SetActive(false);
        ambush.enemyWavesSpawner = spawner;
        AddEventTrigger("SwitchTrigger", trap.enemyArea.transform, new Vector3(10f, 0f, 10f), ambush);
        trap.enemyArea.SetActive(false);

        // The final trial in the colosseum: the walker, Alicia's evade points around it, and the ending.
        EnemyCodeAssaultWalker walker = BuildCodeAssaultWalker("CodeAssaultWalker", new Vector3(0f, 0f, 40f));
        walker.gameObject.SetActive(false);
        var evadePoints = ModeChild("EvadePoints", level).transform;
        foreach (Vector3 p in new[] { new Vector3(-12f, 0f, 40f), new Vector3(12f, 0f, 40f), new Vector3(0f, 0f, 28f), new Vector3(0f, 0f, 52f) })
            ModePoint("EvadePoint", evadePoints, p);
        var againstBoss = AddNPCBehaviour<MissionMerdeka.NPCPlayerBehaviour_AliciaAgainstCodeAssaultWalker>("NPC_AliciaAgainstBoss", level);
        againstBoss.agent = alicia.playerCharacterController;
        againstBoss.targetEnemy = walker;
        againstBoss.evadePointsGroup = evadePoints;
        againstBoss.reachTargetDistance = 2f;

        var ending = Add<MissionMerdeka.MissionMerdekaEvent_Ending>("Event_Ending");
        ending.perfectReward = new Reward(RewardType.Currency, "", 1000);
        ending.alternativePerfectReward = new Reward(RewardType.Currency, "", 1000);
        ending.standardReward = new Reward(RewardType.Currency, "", 500);
        ending.alternativeStandardReward = new Reward(RewardType.Currency, "", 500);
        ending.endingOverlay = LevelView<UIViewController>("EndingOverlay", ui.transform);
        var endingPanel = LevelView<MissionMerdekaEndingPanelController>("EndingPanel", ui.transform);
        endingPanel.videoPlayer = endingPanel.gameObject.AddComponent<VideoPlayer>();
        endingPanel.videoPlayer.clip = new VideoClip(1280, 720, 10);
        endingPanel.videoImage = Add<RawImage>("VideoImage", endingPanel.transform);
        endingPanel.videoImageAspectRatioFitter = endingPanel.videoImage.gameObject.AddComponent<AspectRatioFitter>();
        ending.endingPanelController = endingPanel;

        var final = Add<MissionMerdeka.MissionMerdekaEvent_FinalTrial>("Event_FinalTrial");
        final.endingEventObject = ending;
        final.backgroundMusicController = music;
        final.bossBattleMusic = AudioClip.Create("BossBattle", 44100, 1, 44100, false);
        final.targetEnemy = walker;
        final.aliciaStandbyPoint = ModePoint("AliciaStandbyPoint", level, new Vector3(-12f, 0.1f, 40f));
        final.cameraStandbyPoint = ModePoint("CameraStandbyPoint", level, new Vector3(0f, 20f, 20f));
        final.cameraStandbyPoint.rotation = Quaternion.Euler(45f, 0f, 0f);
        final.cameraAnglesInBattle = new Vector3(50f, 0f, 0f);
        final.npcPlayerBehaviour_AliciaFollow = ambush.npcPlayerBehaviour_AliciaFollow;
        final.npcPlayerBehaviour_AliciaAgainstBoss = againstBoss;
        final.colosseumEntranceDoor = colosseumEntrance;
        final.bossWarningViewController = LevelView<UIViewController>("BossWarningView", ui.transform);
        AddEventTrigger("ColosseumTrigger", level, new Vector3(0f, 0f, 28f), final);
    }
}

/// <summary>
/// The transitions of the tower camera rig's animator controller (the controller asset is not shipped): it enters
/// FocusTower, then TowerRoaming, which goes on to TowerExit once readyToExit is set. Each transition leaves after its
/// state has played once and takes a quarter second, during which the state left is still the current one.
/// </summary>
public class TowerCameraRigTransitions : MonoBehaviour
{
    public Animator animator;
    const float TransitionEnd = 1.25f;

    void Update()
    {
        if (!animator.enabled) return;
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        if (state.shortNameHash == 0) animator.Play("FocusTower", 0, 0f);
        else if (state.IsName("FocusTower") && state.normalizedTime >= TransitionEnd) animator.Play("TowerRoaming", 0, 0f);
        else if (state.IsName("TowerRoaming") && state.normalizedTime >= TransitionEnd && animator.GetBool("readyToExit")) animator.Play("TowerExit", 0, 0f);
    }
}
