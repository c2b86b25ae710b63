/*
 * Builds the game-mode scenes and the mode-picking UI in code. RegisterModeScenes pairs scene
 * names and resource paths with builder methods, and a sceneLoaded handler adds the extra mode
 * panels whenever level selection loads. Each scene builder starts from BuildGameplay with a game
 * manager type, creates the level objects, UI views and event objects, and then sets their fields
 * to point at one another. The story missions chain their events by reference: each event holds
 * the event it hands over to, so the builders create them from the last step back to the first.
 * Shared helpers such as ModeChild, ModePoint, AddEventTrigger, BuildModePlayer and
 * BuildModeProjectile are used by these builders and by the mech level's builder. Two small
 * runtime classes at the end report a timeline's duration and step a camera rig's animator through
 * its states.
 */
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
    /// <summary>
    /// Registers every mode scene and resource builder. The resource entries let loads by Resources
    /// path (the players, the gadgets, the flag mission's level intro and the game-over event) get
    /// objects built by these methods.
    /// </summary>
    static partial void RegisterModeScenes()
    {
        // The handler is removed before it is added, so registering again still leaves a single
        // subscription. Removing a handler that was never subscribed does nothing.
        SceneManager.sceneLoaded -= OnModeSceneLoaded;
        SceneManager.sceneLoaded += OnModeSceneLoaded;
        SceneManager.Register(ProjectConstants.Scenes.RANKING, BuildRanking);
        SceneManager.Register(ProjectConstants.Scenes.ARENA, BuildArena);
        // Levels 1 to 30 each get their scene name from GetLevelSceneName, and all of them share
        // BuildRankedMission. The mission manager added there is set to take its mission type from
        // data, so the builder needs no level number.
        for (int level = 1; level <= 30; level++)
            SceneManager.Register(RankedMissionInfoManager.GetLevelSceneName(level), BuildRankedMission);
        SceneManager.Register(ProjectConstants.Scenes.MISSION_ELLATEC2018, BuildMissionELLATEC2018);
        SceneManager.Register(ProjectConstants.Scenes.MISSION_RAYA2019, BuildMissionRaya2019);
        SceneManager.Register(ProjectConstants.Scenes.MISSION_RAYA2018, BuildMissionRaya2018);
        // The trap mission's scene is named by the constant declared further down, not by a
        // ProjectConstants entry.
        SceneManager.Register(MissionMerdeka2017, BuildMissionMerdeka2017);
        // BuildPlayerAlicia is also called directly by the trap mission builder, which places her
        // in that scene.
        Resources.Register("Players/Prefabs/PlayerAlicia", BuildPlayerAlicia);
        Resources.Register("Gadgets/Prefabs/LightningBall", BuildLightningBallGadget);
        SceneManager.Register(MissionMerdeka2018, BuildMissionMerdeka2018);
        // The flag mission's level intro is built on demand as a level event of that mission's
        // Event_Intro type.
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_MISSION_MERDEKA2018, () => LevelEvent<MissionMerdeka2018.Event_Intro>("LevelIntro_MissionMerdeka2018"));
        Resources.Register("Players/Prefabs/PlayerBakar", BuildPlayerBakar);
        // Bakar and Comot have resource builders. Lanbetec, built by BuildPlayerLanbetec, has none
        // here.
        Resources.Register("Players/Prefabs/PlayerComot", BuildPlayerComot);
        Resources.Register("Gadgets/Prefabs/DashSuit", BuildDashSuitGadget);
        Resources.Register("Gadgets/Prefabs/Lollipop", BuildLollipopGadget);
        // The game-over event resource is a plain object that carries a GameOverEvent component.
        Resources.Register(ProjectConstants.Resources.GAME_OVER_EVENT, () => Add<GameOverEvent>("GameOverEvent").gameObject);
    }

    // Level selection is built by its own builder; the mode picker and the mode menus are added to it here.
    static void OnModeSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Only the scene named LevelSelection gets the mode panels. Every other loaded scene is
        // ignored by this handler.
        if (scene.name == "LevelSelection") Engine.Build(BuildGameModes);
    }

    /// <summary>
    /// Creates a view that shows the player's cron count. It is used by a newly made mode picker
    /// and by the entrance dialog of the arena menu.
    /// </summary>
    static PlayerCronPanelController AddCronPanel(string name, Transform parent)
    {
        var panel = LevelView<PlayerCronPanelController>(name, parent);
        panel.textCronCount = Add<Text>("CronCount", panel.transform);
        return panel;
    }

    /// <summary>
    /// Creates an empty child. SetParent with worldPositionStays false keeps the new object's
    /// identity local transform, so the child sits at its parent's origin. With a null parent it
    /// becomes a root object at the world origin.
    /// </summary>
    static GameObject ModeChild(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    // The mode picker of level selection gets the arena and ranked mission menus and the special mode buttons.
    static void BuildGameModes()
    {
        // The theme manager is created only when the scene has none. It gets one theme per
        // GameModeThemeId value, and each theme carries nothing but its id.
        if (UnityEngine.Object.FindObjectOfType<GameModeThemeManager>() == null)
            Add<GameModeThemeManager>("GameModeThemeManager").themes = System.Array.ConvertAll((GameModeThemeId[])System.Enum.GetValues(typeof(GameModeThemeId)), id => new GameModeTheme { id = id });
        var modes = UnityEngine.Object.FindObjectOfType<GameModesPanelController>();
        // When the scene has no mode picker, one is made here. Its views are whatever level
        // selection panels exist at this moment; FindObjectsOfType skips inactive objects.
        if (modes == null)
        {
            modes = Add<GameModesPanelController>("GameModesPanel");
            modes.cronPanelController = AddCronPanel("CronPanel", modes.transform);
            modes.gameModeViews = UnityEngine.Object.FindObjectsOfType<LevelSelectionPanelController>();
        }
        // The arena and ranked panels are appended after the existing views, so the existing views
        // keep their places in the array.
        var arena = BuildArenaModePanel();
        var ranked = BuildRankedMissionPanel();
        var views = new System.Collections.Generic.List<GameModeViewController>(modes.gameModeViews) { arena, ranked };
        modes.gameModeViews = views.ToArray();

        // Each button's data is a new runtime ScriptableObject. The arena and ranked buttons carry
        // their own GameMode. The special missions use GameMode.Custom and name the scene they
        // load. The ELLATEC button shares the Merdeka data class.
        AddModeButton<GameModeData_ArenaMode>("ArenaModeButton", modes.transform, GameMode.ArenaMode);
        AddModeButton<GameModeData_RankedMissionMode>("RankedMissionModeButton", modes.transform, GameMode.RankMissionMode);
        AddModeButton<GameModeData_HariRayaSpecial>("MissionRaya2018Button", modes.transform, GameMode.Custom).sceneName = ProjectConstants.Scenes.MISSION_RAYA2018;
        AddModeButton<GameModeData_HariRayaSpecial>("MissionRaya2019Button", modes.transform, GameMode.Custom).sceneName = ProjectConstants.Scenes.MISSION_RAYA2019;
        AddModeButton<GameModeData_MissionMerdeka>("MissionELLATEC2018Button", modes.transform, GameMode.Custom).sceneName = ProjectConstants.Scenes.MISSION_ELLATEC2018;
        AddModeButton<GameModeData_MissionMerdeka>("MissionMerdeka2017Button", modes.transform, GameMode.Custom).sceneName = MissionMerdeka2017;
        AddModeButton<GameModeData_MissionMerdeka>("MissionMerdeka2018Button", modes.transform, GameMode.Custom).sceneName = MissionMerdeka2018;
        // The ranking entry is a plain level button that loads the ranking scene; it has no mode
        // data.
        LevelButton("RankingButton", modes.transform, () => GameSceneManager.GoToScene(ProjectConstants.Scenes.RANKING));
    }

    /// <summary>
    /// Returns the data rather than the button, so a caller can set data-only fields such as
    /// sceneName in the same expression.
    /// </summary>
    static T AddModeButton<T>(string name, Transform parent, GameMode gameMode) where T : GameModeData
    {
        var data = ScriptableObject.CreateInstance<T>();
        data.gameMode = gameMode;
        var button = Add<GameModeButton>(name, parent);
        button.gameModeData = data;
        // The lock label starts as an empty, active child of the button.
        button.labelLock = ModeChild("LabelLock", button.transform);
        // The button's own OnClick is wired to its onClick event here, so a press runs it.
        button.onClick.AddListener(button.OnClick);
        return data;
    }

    /// <summary>
    /// Builds the arena mode view as a root object, since its parent is null. It holds a menu that
    /// switches between its info and ranking views through toggles, the arena and character
    /// choosers, and the entrance dialog that the enter button prompts for.
    /// </summary>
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
        // The ranking view reuses the shared builders for the login panel and the ranking list,
        // with a loading view between them.
        ranking.facebookLoginPanelController = BuildFacebookLoginPanel(ranking.transform);
        ranking.loadingViewController = LevelView<LoadingViewController>("LoadingView", ranking.transform);
        ranking.rankingItemListController = BuildRankingItemList(ranking.transform);
        menu.arenaInfoPanelController = info;
        menu.arenaRankingPanelController = ranking;
        // Both views are listed for the menu, and the info toggle is marked as the menu's initial
        // selection.
        menu.viewControllers = new UIViewController[] { info, ranking };
        menu.initialSelectedToggle = AddMenuToggle("InfoToggle", menu, info);
        AddMenuToggle("RankingToggle", menu, ranking);

        var selection = Add<ArenaSelectionPanelController>("ArenaSelectionPanel", t);
        selection.textArenaName = Add<Text>("ArenaName", selection.transform);
        selection.imageArenaPreview = Add<Image>("ArenaPreview", selection.transform);

        var characters = Add<ArenaCharacterSelectionPanelController>("ArenaCharacterSelectionPanel", t);
        characters.imageSelection = Add<Image>("Selection", characters.transform);
        // The previous and next buttons call the character panel's own selection methods.
        characters.buttonPrevious = LevelButton("PreviousCharacterButton", characters.transform, characters.SelectPreviousCharacter);
        characters.buttonNext = LevelButton("NextCharacterButton", characters.transform, characters.SelectNextCharacter);

        // This entrance dialog, unlike the one BuildArena creates inside the arena, also carries a
        // cron panel.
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

    /// <summary>
    /// Each toggle carries a tag that names the view it stands for. The listener ignores the new
    /// value, so menu.OnMenuToggle is called with the toggle on every change, whether it turns on
    /// or off.
    /// </summary>
    static Toggle AddMenuToggle(string name, ArenaMenuPanelController menu, UIViewController target)
    {
        var toggle = Add<Toggle>(name, menu.transform);
        toggle.gameObject.AddComponent<ArenaMenuToggleTag>().targetViewController = target;
        toggle.onValueChanged.AddListener(on => menu.OnMenuToggle(toggle));
        return toggle;
    }

    /// <summary>
    /// Builds the ranked mission view as a root object: three character icons, the mission list,
    /// the rewards, the rank chooser, and a go button that calls StartLevel.
    /// </summary>
    static RankedMissionPanelController BuildRankedMissionPanel()
    {
        var panel = LevelView<RankedMissionPanelController>("RankedMissionPanel", null);
        panel.gameMode = GameMode.RankMissionMode;
        Transform t = panel.transform;

        var characters = Add<RankedMissionCharacterSelectionPanelController>("RankedMissionCharacterPanel", t);
        characters.characterIcons = new[] { Add<Image>("Character1", characters.transform), Add<Image>("Character2", characters.transform), Add<Image>("Character3", characters.transform) };

        var list = Add<RankedMissionListController>("RankedMissionList", t);
        list.listItemContainer = list.transform;
        // The list item prefab is built once as an asset. Its title, details and clear-requirement
        // texts sit under contentReady, and its progress text sits under a progress panel inside
        // contentReady.
        list.listItemPrefab = Engine.BuildAsset(() =>
        {
            var item = Add<RankedMissionListItem>("RankedMissionListItem");
            Transform i = item.transform;
            // contentReady and contentNotAvailable are sibling children, so an item can show one
            // or the other.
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

    /// <summary>
    /// Builds a login panel with an Animator that has no controller assigned. Its login button
    /// calls Login, and its skip button calls Close.
    /// </summary>
    static FacebookLoginPanelController BuildFacebookLoginPanel(Transform parent)
    {
        var login = Add<FacebookLoginPanelController>("FacebookLoginPanel", parent);
        login.viewAnimator = login.gameObject.AddComponent<Animator>();
        LevelButton("FacebookLoginButton", login.transform, login.Login);
        LevelButton("FacebookSkipButton", login.transform, login.Close);
        return login;
    }

    /// <summary>
    /// Builds the ranking list. A ScrollRect's content object also serves as the container the list
    /// places its item rows in.
    /// </summary>
    static RankingItemListController BuildRankingItemList(Transform parent)
    {
        var list = Add<RankingItemListController>("RankingItemList", parent);
        list.scroller = LevelRect<ScrollRect>("Scroller", list.transform);
        list.scroller.content = Add<RectTransform>("Content", list.scroller.transform);
        // The content lays its rows out one under another from its top, and grows with them.
        list.scroller.content.pivot = new Vector2(0.5f, 1f);
        // The layout group stacks the rows. The fitter sizes the content to their preferred
        // height, which lets the scroll range follow the row count.
        list.scroller.content.gameObject.AddComponent<VerticalLayoutGroup>();
        list.scroller.content.gameObject.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        list.itemContainer = list.scroller.content;
        // Rows are instances of a prefab built once: a rect with name, score and rank texts, a
        // picture, and highlight parts behind a canvas group.
        list.listItemPrefab = Engine.BuildAsset(() =>
        {
            var item = LevelRect<RankingListItem>("RankingListItem", null);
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

    /// <summary>
    /// Builds the ranking scene: the login panel, the loading view, the ranking list, and a details
    /// panel for the chosen row. The back button returns to level selection.
    /// </summary>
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
        // The share button calls details.Share through its listener. It also carries a
        // ShareScoreButton that reads the same details panel.
        details.buttonShare = LevelButton("ShareButton", details.transform, details.Share);
        var share = details.buttonShare.gameObject.AddComponent<ShareScoreButton>();
        // The message format holds a single {0} slot for a value.
        share.messageFormat = "I scored {0} in Mission Merdeka!";
        share.title = "Beat my score";
        share.rankingDetailsPanelController = details;
        panel.rankingDetailsPanelController = details;
        LevelButton("RankingMyScoreButton", t, panel.SelectCurrentUserScore);
        LevelButton("RankingBackButton", t, () => GameSceneManager.GoToScene("LevelSelection"));
    }

    /// <summary>The countdown of the in-level UI (arena time, ranked time attack).</summary>
    static CountdownTimer AddCountdownTimer(GameUIManager ui)
    {
        // The countdown timer uses an Image on its own object as the background, starts inactive,
        // and is set as the UI manager's countdownTimer.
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
        // The arena's player does not come from the scene's spawner. That spawner object, found by
        // name, is destroyed at once.
        BuildGameplay<ArenaModeGameManager>();
        UnityEngine.Object.DestroyImmediate(GameObject.Find("PlayerSpawner"));
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        AddCountdownTimer(ui);

        // A level data manager is added here, and the enemy list below reads the HexZone data
        // through that class's static loaders.
        Add<ArenaLevelDataManager>("ArenaLevelDataManager");

        // The single platform prefab is a box twice StandardPlatformRadius wide and deep and 1
        // high, centred half a unit down, so its top face lies at the platform's y = 0. For a
        // radius of 5, the box is 10 by 1 by 10.
        var platforms = Add<ArenaPlatformManager>("ArenaPlatformManager");
        platforms.platformPrefabs = new[] { Engine.BuildAsset(() =>
        {
            var platform = Add<ArenaPlatform>("ArenaPlatform");
            platform.type = ArenaPlatformType.None;
            var ground = platform.gameObject.AddComponent<BoxCollider>();
            ground.size = new Vector3(2f * ArenaPlatformManager.StandardPlatformRadius, 1f, 2f * ArenaPlatformManager.StandardPlatformRadius);
            ground.center = new Vector3(0f, -0.5f, 0f);
            // The warp point is a sphere trigger 0.1 above the platform's top, with a message
            // relay, and it starts inactive.
            platform.warpPoint = Add<CollisionMessageRelay>("WarpPoint", platform.transform).transform;
            platform.warpPoint.localPosition = new Vector3(0f, 0.1f, 0f);
            platform.warpPoint.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            platform.warpPoint.gameObject.SetActive(false);
            return platform.gameObject;
        }).GetComponent<ArenaPlatform>() };

        // Enemies are placed under a root Enemies object. Enemy HP upgrades go from base level 0
        // up to a limit of 100, in cost steps of 1.
        var enemies = Add<ArenaEnemyManager>("ArenaEnemyManager");
        enemies.enemyContainer = ModeChild("Enemies", null).transform;
        enemies.enemyHPUpgradeInfo = new UpgradeInfo { baseLevel = 0, limit = 100, costIncrement = 1 };
        // Four nested loops walk the rounds, wave sets, waves and spawns, and keep each enemy id
        // once, in first-seen order. Spawns A, B, A, C give the list A, B, C, so three prefabs are
        // built.
        var enemyIds = new System.Collections.Generic.List<EnemyId>();
        foreach (ArenaRoundInfo round in ArenaLevelDataManager.LoadLevelData(ArenaLevelDataManager.LoadLevelDataAsset(ArenaId.HexZone)).roundInfoList)
            foreach (EnemyWaveSet set in round.enemyWaveSets)
                foreach (EnemyWaveInfo wave in set.waveInfoList)
                    foreach (EnemySpawnInfo spawn in wave.spawnInfoList)
                        if (!enemyIds.Contains(spawn.enemyId)) enemyIds.Add(spawn.enemyId);
        // Each id becomes its own prefab asset, built by BuildArenaEnemy and read back as its
        // Enemy component.
        enemies.enemyPrefabs = enemyIds.ConvertAll(id => Engine.BuildAsset(() => BuildArenaEnemy(id).gameObject).GetComponent<Enemy>()).ToArray();

        // Rounds and waves are instanced from these prefabs into a root Rounds object, with a
        // round delay of 2 seconds.
        var levels = Add<ArenaLevelManager>("ArenaLevelManager");
        levels.arenaRoundContainer = ModeChild("Rounds", null).transform;
        levels.arenaRoundPrefab = Engine.BuildAsset(() => Add<ArenaRound>("ArenaRound").gameObject).GetComponent<ArenaRound>();
        levels.enemyWavePrefab = Engine.BuildAsset(() => Add<ArenaEnemyWave>("ArenaEnemyWave").gameObject).GetComponent<ArenaEnemyWave>();
        levels.roundDelay = 2f;
        var intro = LevelView<ArenaRoundIntroPanelController>("ArenaRoundIntroPanel", ui.transform);
        intro.textRound = Add<Text>("TextRound", intro.transform);
        // The round intro panel is set to close by itself.
        intro.autoClose = true;
        levels.arenaRoundIntroPanel = intro;

        // This entrance dialog inside the arena is handed to the result view. Unlike the one in
        // the menu, it has no cron panel.
        var entrance = LevelView<ArenaEntranceDialogController>("ArenaEntranceDialog", ui.transform);
        entrance.textEntranceFee = Add<Text>("EntranceFee", entrance.transform);
        entrance.buttonStart = LevelButton("ArenaStartButton", entrance.transform, entrance.EnterArena);
        LevelButton("ArenaEntranceCloseButton", entrance.transform, entrance.Close);

        var result = LevelView<ArenaResultViewController>("ArenaResultView", ui.transform);
        result.arenaEntranceDialogController = entrance;
        result.levelUpPanelController = LevelView<UIViewController>("LevelUpPanel", result.transform);
        // The level-up panel inside the result view is also set to close by itself.
        result.levelUpPanelController.autoClose = true;
        result.textClearedRound = Add<Text>("TextClearedRound", result.transform);
        result.textTimeUsed = Add<Text>("TextTimeUsed", result.transform);
        result.textScore = Add<Text>("TextScore", result.transform);
        result.textLevel = Add<Text>("TextLevel", result.transform);
        result.expBar = Add<Image>("ExpBar", result.transform);
        result.playerPortrait = Add<Image>("PlayerPortrait", result.transform);
        result.playerPortraitShadow = Add<Image>("PlayerPortraitShadow", result.transform);
        // AudioClip.Create gives a one-second mono clip of 44100 samples at 44100 Hz. No sample
        // data is written to it.
        result.music = AudioClip.Create("ArenaResult", 44100, 1, 44100, false);
        result.backgroundMusic = AudioClip.Create("ArenaResultBackground", 44100, 1, 44100, false);
        result.buttonReplay = LevelButton("ArenaReplay", result.transform, result.Replay);
        LevelButton("ArenaQuit", result.transform, result.Quit);

        // The scene's lose view must be a GameOverViewController, or the cast throws. Its revival
        // view is taken over by the arena's own lose view before the old view's object is
        // destroyed, and the UI manager then points at the new view.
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
        // A ranked level's UI adds the countdown and an objective panel. The panel is inactive
        // until shown and uses an Image on itself as its background.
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

        // The ranked result view has replay, continue and quit buttons, each wired to the method
        // of the same name.
        var result = LevelView<RankedMissionResultViewController>("RankedMissionResultView", ui.transform);
        result.textMissionTitle = Add<Text>("TextMissionTitle", result.transform);
        result.textScore = Add<Text>("TextScore", result.transform);
        result.textResult = Add<Text>("TextResult", result.transform);
        result.textCollectedCronCount = Add<Text>("TextCollectedCronCount", result.transform);
        result.textRewards = Add<Text>("TextRewards", result.transform);
        LevelButton("RankedResultReplay", result.transform, result.Replay);
        LevelButton("RankedResultContinue", result.transform, result.Continue);
        LevelButton("RankedResultQuit", result.transform, result.Quit);
        // The scene's win view must be a GameWinViewController. It is switched to show the ranked
        // mission result view instead of the level result view.
        var win = (GameWinViewController)ui.gameWinView;
        win.showLevelResultView = false;
        win.showRankedMissionResultView = true;
        win.rankedMissionResultViewController = result;

        BuildRankedMissionContent();
    }

    /// <summary>
    /// The ELLATEC 2018 mission: exam papers come off the spawner (the conveyor's end); the player's papers delivered
    /// to the three rooms score for the player, papers destroyed score for the opponents. All rooms full wins with a
    /// reward by the opponents' score; the opponents' score reaching its limit loses. Events: start, completed, failed
    /// and the ending back to level selection.
    /// </summary>
    static void BuildMissionELLATEC2018()
    {
        // The ELLATEC mission uses the plain GameManager. Its level objects go under one root
        // Level object, which the ending event also holds.
        BuildGameplay<GameManager>();
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        var level = ModeChild("Level", null);
        Add<MissionELLATEC2018.ScoreManager>("ScoreManager");

        var papers = Add<PrefabSpawner>("ExamPaperSpawner", level.transform);
        // The spawner's prefab is an exam paper prop with 1 HP and a box collider as its main
        // collider.
        papers.prefab = Engine.BuildAsset(() =>
        {
            var paper = Add<MissionELLATEC2018.ExamPaperProp>("ExamPaper");
            paper.hpMax = 1;
            paper.mainCollider = paper.gameObject.AddComponent<BoxCollider>();
            return paper.gameObject;
        }).transform;

        var switches = Add<MissionELLATEC2018.SwitchManager>("SwitchManager", level.transform);
        // The switch manager's timer range is 5 to 10. It controls seven conveyor switch groups,
        // named 1 to 7.
        switches.timer = new FloatRange(5f, 10f);
        switches.switchableObjects = new SwitchableObjectGroup[7];
        for (int i = 0; i < 7; i++) switches.switchableObjects[i] = Add<SwitchableObjectGroup>("ConveyorSwitches" + (i + 1), level.transform);

        var counter = Add<MissionELLATEC2018.WinLoseCounter>("WinLoseCounter", level.transform);
        counter.destinationCounters = new MissionELLATEC2018.DestinationCounter[3];
        // Creates three trigger-box rooms. Each room points back at the counter and the switch
        // manager, and each has a counterEvent of 10.
        for (int i = 0; i < 3; i++)
        {
            var room = Add<MissionELLATEC2018.DestinationCounter>("Room" + (i + 1), level.transform);
            room.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            room.victoryCondition = counter;
            room.switchManagers = switches;
            room.counterEvent = 10f;
            counter.destinationCounters[i] = room;
        }
        // The switch manager checks the same array the counter holds, so both see the same three
        // rooms.
        switches.counterReachedChecking = counter.destinationCounters;

        // The ending pays currency by rank: 1000, 500 and 250. It holds two views under the UI,
        // the counter and the level root.
        var ending = Add<MissionELLATEC2018.Event_Ending>("Event_Ending");
        ending.rewardRank1 = new Reward(RewardType.Currency, "", 1000);
        ending.rewardRank2 = new Reward(RewardType.Currency, "", 500);
        ending.rewardRank3 = new Reward(RewardType.Currency, "", 250);
        ending.endingOverlay = LevelView<UIViewController>("EndingOverlay", ui.transform);
        ending.endingPanelController = LevelView<UIViewController>("EndingPanel", ui.transform);
        ending.winLoseCounter = counter;
        ending.level = level;
        // The completed event hands over to the ending. The counter holds both the completed and
        // the failed events, and the start event is set to play on start.
        var completed = Add<MissionELLATEC2018.Event_MissionCompleted>("Event_MissionCompleted");
        completed.event_Ending = ending;
        counter.event_MissionCompleted = completed;
        counter.event_MissionFailed = Add<MissionELLATEC2018.Event_MissionFailed>("Event_MissionFailed");
        Add<MissionELLATEC2018.Event_MissionStarted>("Event_MissionStarted").playOnStart = true;
        BuildEnemyWaves(ui, level.transform);
    }

    static GameEventTrigger AddEventTrigger(string name, Transform parent, Vector3 position, GameEventObject eventObject)
    {
        var trigger = Add<GameEventTrigger>(name, parent);
        // The trigger's position is set in world space, so it does not depend on where the parent
        // sits. It is a box trigger that points at eventObject.
        trigger.transform.position = position;
        trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        trigger.eventObject = eventObject;
        return trigger;
    }

    /// <summary>The Hari Raya level's common part: its level manager, the green packet panel and three green packets.</summary>
    static GameObject BuildRayaLevel()
    {
        // Builds the shared part of the Raya missions and returns the Level root, so each mission
        // can add its triggers and ending under it.
        BuildGameplay<GameManager>();
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        var level = ModeChild("Level", null);
        Add<RayaLevelManager>("RayaLevelManager", level.transform);
        // The green packet count text is parented to the UI root, not to the panel's object.
        Add<RayaGreenPacketPanelController>("GreenPacketPanel", ui.transform).textGreenPacketCount = Add<Text>("TextGreenPacketCount", ui.transform);
        // Creates three packets at z = 4, 9 and 14 (4 + 5i), one unit up. Each is a spinning
        // sphere trigger with a visibility relay and an effects child.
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
        // Two story triggers lie along the way at z 6 and z 12, before the home trigger.
        AddEventTrigger("NostalgicTrigger", level.transform, new Vector3(0f, 0f, 6f), Add<Raya2019_Nostalgic>("Event_Nostalgic"));
        AddEventTrigger("RayaTrigger", level.transform, new Vector3(0f, 0f, 12f), Add<Raya2019_Raya>("Event_Raya"));
        var ending = Add<MissionHariRaya2019.HariRayaLevelEndingEvent_2019>("Event_Ending");
        ending.level = level;
        ending.endingPanelController = LevelView<UIViewController>("EndingPanel", ui.transform);
        // The perfect reward is one equipment item given by id. The alternative perfect, standard
        // and alternative standard rewards are currency of 1000, 500 and 250.
        ending.perfectReward = new Reward(RewardType.Equipment, "Ali_HariRaya_A", 1);
        ending.alternativePerfectReward = new Reward(RewardType.Currency, "", 1000);
        ending.standardReward = new Reward(RewardType.Currency, "", 500);
        ending.alternativeStandardReward = new Reward(RewardType.Currency, "", 250);
        // The home trigger at z 20 plays the ending.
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
        // The race event is set to play as soon as the scene starts.
        race.playOnStart = true;
        race.destroyOnEnded = false;
        var ending = Add<MissionHariRaya2018.HariRayaLevelEndingEvent_2018>("Event_Ending");
        ending.level = level;
        // The tower camera rig is an empty child of the level root.
        ending.towerCameraRig = ModeChild("TowerCameraRig", level.transform).transform;
        ending.towerCameraRigAnimator = ending.towerCameraRig.gameObject.AddComponent<Animator>();
        // The rig's Animator starts disabled, so TowerCameraRigTransitions does nothing until it
        // is enabled.
        ending.towerCameraRigAnimator.enabled = false;
        ending.towerCameraRig.gameObject.AddComponent<TowerCameraRigTransitions>().animator = ending.towerCameraRigAnimator;
        ending.towerAnimator = ModeChild("Tower", level.transform).AddComponent<Animator>();
        ending.endingPanelController = LevelView<UIViewController>("EndingPanel", ui.transform);
        ending.perfectReward = new Reward(RewardType.Equipment, "Ali_HariRaya_A", 1);
        ending.alternativePerfectReward = new Reward(RewardType.Currency, "", 1000);
        ending.standardReward = new Reward(RewardType.Currency, "", 500);
        ending.alternativeStandardReward = new Reward(RewardType.Currency, "", 250);
        // The tower trigger at z 20 plays this mission's ending. The rewards match the other Raya
        // mission's.
        AddEventTrigger("TowerTrigger", level.transform, new Vector3(0f, 0f, 20f), ending);
    }

    /// <summary>The scene of Mission Merdeka 2017 (its level intro and intro dialog go by this name in Resources).</summary>
    public const string MissionMerdeka2017 = "MissionMerdeka2017";

    /// <summary>
    /// A playable character as its prefab Players/Prefabs/Player + id holds it: the entity, its movement and actions (with
    /// their lock-on marker and the handler of interactable objects), the animator controller <typeparamref name="TAnimator"/>
    /// on the model, and <paramref name="weapon"/> in hand.
    /// </summary>
    static PlayerEntity BuildModePlayer<TAnimator>(CharacterId id, PlayerWeapon weapon) where TAnimator : PlayerAnimatorController
    {
        // The PlayerWeapon parameter is passed on as the more general weapon type that the
        // two-type overload takes.
        return BuildModePlayer<PlayerEntity, TAnimator>(id, weapon);
    }

    /// <summary>The same with the entity class <typeparamref name="TEntity"/> and any animator controller (a disguise's is its soldier's).</summary>
    static TEntity BuildModePlayer<TEntity, TAnimator>(CharacterId id, ControllableEntityWeapon weapon) where TEntity : PlayerEntity where TAnimator : EntityAnimatorController
    {
        // The object is named Player followed by the id's name.
        var go = new GameObject("Player" + id);
        go.tag = "Player";
        var mover = go.AddComponent<CharacterController>();
        mover.center = new Vector3(0f, 1f, 0f);
        // The Rigidbody is kinematic and the capsule collider is disabled, so the
        // CharacterController does the moving and colliding. Both are still handed to the
        // character controller.
        var body = go.AddComponent<Rigidbody>();
        body.isKinematic = true;
        var physicsCollider = go.AddComponent<CapsuleCollider>();
        physicsCollider.enabled = false;
        go.AddComponent<TimeScaleController>();

        var entity = go.AddComponent<TEntity>();
        entity.characterId = id;
        entity.entityTag = EntityTag.Player;
        // Every player built here has 3 HP, the player entity tag and the standard pad type.
        entity.hpMax = 3;
        entity.mainCollider = mover;
        entity.virtualPadType = VirtualPadType.PlayerStandard;
        Add<StatusEffectController>("StatusEffects", go.transform);

        var character = go.AddComponent<PlayerCharacterController>();
        character.mover = mover;
        character.attachedRigidbody = body;
        character.physicsCollider = physicsCollider;
        character.groundCheckOrigin = ModeChild("GroundCheck", go.transform).transform;

        var action = go.AddComponent<PlayerActionController>();
        action.playerEntity = entity;
        action.playerCharacterController = character;
        action.gadgetContainer = ModeChild("Gadgets", go.transform).transform;
        // The lock-on marker is placed under the player root. The interaction trigger is a message
        // relay child.
        action.lockOnController = GadgetLockOn(go.transform);
        action.interactionTrigger = Add<CollisionMessageRelay>("InteractionTrigger", go.transform);
        var interaction = Add<GenericInterctableObjectHandler>("GenericInteraction", go.transform);
        // The handler's target type is the full type name of GenericInterctableObject as a string,
        // in the form Type.ToString returns.
        interaction.targetType = typeof(GenericInterctableObject).ToString();
        action.interactableObjectHandlers = new InteractableObjectHandler[] { interaction };
        // The interaction icon is created through InactiveChild, and its controller is added to
        // that object.
        action.interactionIconController = InactiveChild("InteractionIcon", go.transform).AddComponent<InteractionIconController>();

        var model = ModeChild("Model", go.transform);
        // The animator controller component sits on the player root, while its Animator lives on
        // the Model child.
        var animator = go.AddComponent<TAnimator>();
        animator.animator = model.AddComponent<Animator>();
        animator.entity = entity;
        // Only player animator controllers receive the character and action controllers. Other
        // kinds get just the Animator and the entity.
        if (animator is PlayerAnimatorController playerAnimator)
        {
            playerAnimator.playerCharacterController = character;
            playerAnimator.playerActionController = action;
        }

        // The weapon moves under the player keeping its local values, then is set at (0, 1, 0.5).
        // Its id comes from the character's player info, and its target detector looks only at the
        // enemy layer.
        weapon.transform.SetParent(go.transform, false);
        weapon.transform.localPosition = new Vector3(0f, 1f, 0.5f);
        weapon.weaponId = PlayerInfoManager.GetPlayerInfo(id).weaponId;
        weapon.targetDetector = weapon.gameObject.AddComponent<PlayerTargetDetector>();
        weapon.targetDetector.targetLayers = 1 << ProjectConstants.Layers.ENEMY;
        // The weapon's own transform also serves as the action controller's weapon container.
        action.weaponContainer = weapon.transform;
        action.equippedWeapon = weapon;

        // The cross-references between entity, character, action and animator controllers are set
        // last, once every part exists.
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
        // The prefab is built once as an asset. Each projectile is a sphere trigger that moves
        // itself with a velocity along local z equal to speed, and its life is set to 2.
        return Engine.BuildAsset(() =>
        {
            var projectile = Add<T>(name);
            projectile.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            projectile.autoMove = true;
            projectile.life = 2f;
            projectile.velocity = new Vector3(0f, 0f, speed);
            return projectile.gameObject;
        }).GetComponent<T>();
    }

    /// <summary>Alicia with her slingshot (its stone, and the fan of stones of a charged shot).</summary>
    static GameObject BuildPlayerAlicia()
    {
        // The slingshot has one level of stats, which uses the same stone prefab for normal and
        // charged shots.
        var slingshot = new GameObject("Slingshot").AddComponent<SlingshotWeapon>();
        slingshot.chargeEffect = Add<ParticleSystem>("ChargeEffect", slingshot.transform);
        slingshot.secondaryChargeEffect = Add<ParticleSystem>("SecondaryChargeEffect", slingshot.transform);
        Projectile stone = BuildModeProjectile<Projectile>("SlingshotStone", 20f);
        slingshot.statsList = new[] { new SlingshotWeaponLevelStats { normalProjectilePrefab = stone, chargeProjectilePrefab = stone } };
        PlayerEntity alicia = BuildModePlayer<PlayerAnimatorController_Alicia>(CharacterId.Alicia, slingshot);
        ((PlayerAnimatorController_Alicia)alicia.animatorController).targetBoneForAimingRotation = ModeChild("AimingBone", alicia.transform).transform;
        return alicia.gameObject;
    }

    /// <summary>A charged gadget of type <typeparamref name="T"/>: held, then released, it fires <paramref name="projectile"/>.</summary>
    static GameObject BuildChargeGadget<T>(GadgetId id, Projectile projectile) where T : ChargeProjectileGadget
    {
        // The gadget object is named after the id. Its charge effect and aim line start inactive,
        // and its single level of stats costs 5 energy per use.
        var gadget = Add<T>(id.ToString());
        gadget.gadgetId = id;
        gadget.firingPoint = ModeChild("FiringPoint", gadget.transform).transform;
        gadget.chargeEffect = ModeChild("ChargeEffect", gadget.transform);
        gadget.chargeEffect.SetActive(false);
        gadget.aimLine = Add<AimLine>("AimLine", gadget.transform);
        gadget.aimLine.lineRenderer = gadget.aimLine.gameObject.AddComponent<LineRenderer>();
        gadget.aimLine.gameObject.SetActive(false);
        gadget.statsList = new[] { new ChargeProjectileGadgetLevelStats { projectilePrefab = projectile, energyCost = 5f } };
        return gadget.gameObject;
    }

    /// <summary>Alicia's lightning ball: its ball paralyzes what it hits.</summary>
    static GameObject BuildLightningBallGadget()
    {
        // The ball paralyzes for 3 seconds and flies at speed 15.
        var ball = BuildModeProjectile<LightningBall>("LightningBallProjectile", 15f);
        ball.statusAilments.Add(StatusAilmentType.Paralyze);
        ball.statusAilmentDuration = 3f;
        return BuildChargeGadget<ChargeProjectileGadget>(GadgetId.LightningBall, ball);
    }

    /// <summary>
    /// Creates a door under the parent, open or closed from the start.
    /// </summary>
    static Door ModeDoor(string name, Transform parent, bool isOpened)
    {
        var door = Add<Door>(name, parent);
        door.isOpened = isOpened;
        return door;
    }

    /// <summary>
    /// Unlike a plain ModeChild, the point is given its position in world space after parenting.
    /// </summary>
    static Transform ModePoint(string name, Transform parent, Vector3 position)
    {
        var point = ModeChild(name, parent).transform;
        point.position = position;
        return point;
    }

    /// <summary>An NPC behaviour (inactive until an event activates it) with the path mover it seeks with.</summary>
    static T AddNPCBehaviour<T>(string name, Transform parent) where T : NPCPlayerBehaviour
    {
        // Gives the NPC a Seeker and a path mover that uses it, then deactivates the object so it
        // stays idle until activated.
        var npc = Add<T>(name, parent);
        npc.gameObject.AddComponent<AstarPathMover>().seeker = npc.gameObject.AddComponent<Seeker>();
        npc.gameObject.SetActive(false);
        return npc;
    }

    /// <summary>The code assault walker: it takes damage only while paralyzed, and explodes when destroyed.</summary>
    static EnemyCodeAssaultWalker BuildCodeAssaultWalker(string name, Vector3 position)
    {
        // The walker sits on the enemy layer at a world position, with 3 HP and its
        // CharacterController centred 2 up.
        var go = new GameObject(name);
        go.layer = ProjectConstants.Layers.ENEMY;
        go.transform.position = position;
        var mover = go.AddComponent<CharacterController>();
        mover.center = new Vector3(0f, 2f, 0f);
        var walker = go.AddComponent<EnemyCodeAssaultWalker>();
        walker.enemyId = EnemyId.CodeAssaultWalker;
        walker.entityTag = EntityTag.Enemy;
        walker.hpMax = 3;
        walker.mainCollider = mover;
        walker.targetDetectionRangeTrigger = ModeChild("DetectionRange", go.transform).transform;
        walker.targetDetectionRangeTrigger.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        // The detection range of 15 is set once the detection trigger holds its sphere collider.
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
        walker.megaLaser = AddMegaLaser(walker, go.transform, new Vector3(0f, 2f, 1f));
        // Empty arrays, not null, give the walker no beams, missiles, thrusters or ground sparks.
        // Its mega laser is the shared AddMegaLaser build at (0, 2, 1).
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
        // Uses the plain GameManager. The UI gets a warning view with an Image background. The
        // scene also gets an analytics object and background music.
        BuildGameplay<GameManager>();
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        ui.warningViewController = LevelView<WarningViewController>("WarningView", ui.transform);
        ui.warningViewController.background = ui.warningViewController.gameObject.AddComponent<Image>();
        Add<MissionMerdekaAnalytics>("MissionMerdekaAnalytics");
        var music = Add<BackgroundMusicController>("BackgroundMusic");
        // The music is a one-second mono clip with no samples written.
        music.musicClip = AudioClip.Create("MissionMerdeka", 44100, 1, 44100, false);
        var level = ModeChild("Level", null).transform;
        Add<SimulationLevelManager>("SimulationLevelManager");
        Add<MATABadgePanelController>("MATABadgePanel", ui.transform).textMATABadgeCount = Add<Text>("TextMATABadgeCount", ui.transform);
        // Creates two badges at z 3 and z 6 (3 + 3i), one unit up, built like the Raya packets.
        for (int i = 0; i < 2; i++)
        {
            var badge = Add<MATABadge>("MATABadge" + (i + 1), level);
            badge.transform.position = new Vector3(0f, 1f, 3f + 3f * i);
            badge.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            badge.rendererVisibilityEventRelay = badge.gameObject.AddComponent<VisibilityEventRelay>();
            badge.rotator = badge.gameObject.AddComponent<AutoRotate>();
            badge.effects = ModeChild("Effects", badge.transform);
        }

        // Only the trap door starts open. The hall, switch-area, bridge and colosseum doors all
        // start closed.
        Door trapDoor = ModeDoor("TrapDoor", level, true);
        Door hallLeft = ModeDoor("HallDoor_Left", level, false);
        Door hallRight = ModeDoor("HallDoor_Right", level, false);
        Door switchAreaA = ModeDoor("SwitchAreaDoorA", level, false);
        Door switchAreaB = ModeDoor("SwitchAreaDoorB", level, false);
        Door bridgeEntrance = ModeDoor("ColosseumBridgeEntranceDoor", level, false);
        Door colosseumEntrance = ModeDoor("ColosseumEntranceDoor", level, false);

        // Alicia stands by the hall, out of play until Ali is trapped.
        PlayerEntity alicia = BuildPlayerAlicia().GetComponent<PlayerEntity>();
        // Alicia stands at (6, 0.1, 10), facing the negative x direction.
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
        // The trap event holds the doors, Alicia and the enemy area, and its trigger sits at z 10.
        AddEventTrigger("TrapTrigger", level, new Vector3(0f, 0f, 10f), trap);

        // The ambush: Alicia's switch, the enemy waves, Ali fighting on in the trap, then Alicia following him.
        var ambush = Add<MissionMerdeka.MissionMerdekaEvent_Ambush>("Event_Ambush");
        ambush.trapDoor = trapDoor;
        ambush.hallDoor_Left = hallLeft;
        ambush.hallDoor_Right = hallRight;
        ambush.colosseumBridgeEntranceDoor = bridgeEntrance;
        ambush.colosseumEntranceDoor = colosseumEntrance;
        // The trapped-Ali and Alicia-follow behaviours start as inactive NPC objects. Alicia's
        // follow reaches its target at a distance of 2.
        ambush.npcBehavior_AliTrapped = AddNPCBehaviour<MissionMerdeka.NPCPlayerBehaviour_AliTrapped>("NPC_AliTrapped", level);
        ambush.npcPlayerBehaviour_AliciaFollow = AddNPCBehaviour<NPCPlayerBehaviour_Seek>("NPC_AliciaFollow", level);
        ambush.npcPlayerBehaviour_AliciaFollow.reachTargetDistance = 2f;
        ambush.enemyViewBlocker = ModeChild("EnemyViewBlocker", level);
        ambush.enemyViewBlocker.SetActive(false);
        // Builds two waves of two soldiers each. Soldier e of wave w stands at x = 4 + 4e and z =
        // 14 + 2w: wave 1 at (4, 14) and (8, 14), wave 2 at (4, 16) and (8, 16).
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
                // SetParent with true keeps each soldier at the world position it was built at.
                wave.enemies[e].transform.SetParent(wave.transform, true);
            }
            spawner.waves[w] = wave;
        }
        // The spawner starts inactive, so none of its Start-time work runs until something
        // activates it.
        spawner.gameObject.SetActive(false);
        ambush.enemyWavesSpawner = spawner;
        // The switch trigger is placed at world (10, 0, 10) inside the enemy area. The area is
        // then deactivated, so the trigger stays hidden with it. The trap event holds that area.
        AddEventTrigger("SwitchTrigger", trap.enemyArea.transform, new Vector3(10f, 0f, 10f), ambush);
        trap.enemyArea.SetActive(false);

        // The final trial in the colosseum: its floor, the walker, Alicia's evade points around it, and the ending.
        var colosseum = Add<BoxCollider>("ColosseumFloor", level);
        // The floor is on the platform layer, 50 by 40 across and 1 thick, centred half a unit
        // down. Its top face is at y = 0, and it spans x from -25 to 25 and z from 30 to 70.
        colosseum.gameObject.layer = ProjectConstants.Layers.PLATFORM;
        colosseum.size = new Vector3(50f, 1f, 40f);
        colosseum.transform.position = new Vector3(0f, -0.5f, 50f);
        EnemyCodeAssaultWalker walker = BuildCodeAssaultWalker("CodeAssaultWalker", new Vector3(0f, 0f, 40f));
        // The walker starts inactive at (0, 0, 40).
        walker.gameObject.SetActive(false);
        var evadePoints = ModeChild("EvadePoints", level).transform;
        // Four evade points sit 12 units from the walker's start, one on each side along x and
        // along z.
        foreach (Vector3 p in new[] { new Vector3(-12f, 0f, 40f), new Vector3(12f, 0f, 40f), new Vector3(0f, 0f, 28f), new Vector3(0f, 0f, 52f) })
            ModePoint("EvadePoint", evadePoints, p);
        var againstBoss = AddNPCBehaviour<MissionMerdeka.NPCPlayerBehaviour_AliciaAgainstCodeAssaultWalker>("NPC_AliciaAgainstBoss", level);
        againstBoss.agent = alicia.playerCharacterController;
        againstBoss.targetEnemy = walker;
        againstBoss.evadePointsGroup = evadePoints;
        againstBoss.reachTargetDistance = 2f;

        var ending = Add<MissionMerdeka.MissionMerdekaEvent_Ending>("Event_Ending");
        // The perfect and alternative perfect rewards are both 1000 currency, and the standard
        // ones are both 500.
        ending.perfectReward = new Reward(RewardType.Currency, "", 1000);
        ending.alternativePerfectReward = new Reward(RewardType.Currency, "", 1000);
        ending.standardReward = new Reward(RewardType.Currency, "", 500);
        ending.alternativeStandardReward = new Reward(RewardType.Currency, "", 500);
        ending.endingOverlay = LevelView<UIViewController>("EndingOverlay", ui.transform);
        var endingPanel = LevelView<MissionMerdekaEndingPanelController>("EndingPanel", ui.transform);
        // The ending panel plays its clip on a VideoPlayer and shows it through a RawImage with an
        // aspect ratio fitter.
        endingPanel.videoPlayer = endingPanel.gameObject.AddComponent<VideoPlayer>();
        endingPanel.videoPlayer.clip = new VideoClip(1280, 720, 10);
        endingPanel.videoImage = Add<RawImage>("VideoImage", endingPanel.transform);
        endingPanel.videoImageAspectRatioFitter = endingPanel.videoImage.gameObject.AddComponent<AspectRatioFitter>();
        ending.endingPanelController = endingPanel;

        // The final trial reuses the ambush's Alicia-follow behaviour and hands over to the
        // ending. Its trigger sits at z 28.
        var final = Add<MissionMerdeka.MissionMerdekaEvent_FinalTrial>("Event_FinalTrial");
        final.endingEventObject = ending;
        final.backgroundMusicController = music;
        final.bossBattleMusic = AudioClip.Create("BossBattle", 44100, 1, 44100, false);
        final.targetEnemy = walker;
        // Alicia waits at (-12, 0.1, 40), the first evade point lifted 0.1. The camera waits at
        // (0, 20, 20), pitched 45 degrees down, and the battle angles pitch it 50 degrees.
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

    /// <summary>The scene of Mission Merdeka 2018 (its level intro goes by this name in Resources).</summary>
    public const string MissionMerdeka2018 = "MissionMerdeka2018";

    /// <summary>Bakar with his combat gloves.</summary>
    static GameObject BuildPlayerBakar()
    {
        // The gloves have one default level of stats. The model is put on by WearBakarModel before
        // the object is returned.
        var gloves = new GameObject("CombatGlove").AddComponent<CombatGlove>();
        gloves.statsList = new[] { new CombatGloveLevelStats() };
        return WearBakarModel(BuildModePlayer<PlayerAnimatorController_Bakar>(CharacterId.Bakar, gloves)).gameObject;
    }

    /// <summary>Comot with his cat's scratch.</summary>
    static GameObject BuildPlayerComot()
    {
        var cat = new GameObject("CatWeapon").AddComponent<CatWeapon>();
        cat.statsList = new[] { new CatWeaponLevelStats() };
        PlayerEntity comot = BuildModePlayer<PlayerAnimatorController>(CharacterId.Comot, cat);
        WearModel<PlayerModel>(comot);
        return comot.gameObject;
    }

    /// <summary>Lanbetec in his combat suit.</summary>
    static PlayerEntity BuildPlayerLanbetec()
    {
        // RegisterModeScenes has no resource entry for this player; the flag mission builder calls
        // it directly. The suit has one default stats level and no charge effects.
        var suit = new GameObject("CombatSuit").AddComponent<CombatSuit>();
        suit.statsList = new[] { new CombatSuitLevelStats() };
        suit.chargeEffects = new ParticleSystem[0];
        return BuildModePlayer<PlayerAnimatorController_Lanbetec>(CharacterId.Lanbetec, suit);
    }

    /// <summary>Lanbetec's dash suit.</summary>
    static GameObject BuildDashSuitGadget()
    {
        // The dash lasts 0.3 seconds and costs 10 energy, with dash and landing dust effects.
        var gadget = Add<DashSuitGadget>("DashSuit");
        gadget.gadgetId = GadgetId.DashSuit;
        gadget.dashEffect = Add<ParticleSystem>("DashEffect", gadget.transform);
        gadget.landDustEffect = Add<ParticleSystem>("LandDustEffect", gadget.transform);
        gadget.statsList = new[] { new DashGadgetLevelStats { dashDuration = 0.3f, energyCost = 10f } };
        return gadget.gameObject;
    }

    /// <summary>Lanbetec's lollipop: released without aiming, its stick flies at the nearest enemy.</summary>
    static GameObject BuildLollipopGadget()
    {
        // The gadget fires a lollipop stick projectile at speed 15.
        GameObject gadget = BuildChargeGadget<LollipopGadget>(GadgetId.Lollipop, BuildModeProjectile<LollipopStick>("LollipopStick", 15f));
        gadget.GetComponent<LollipopGadget>().fireAtNearestTargetWhenNotAiming = true;
        return gadget;
    }

    /// <summary>Trez: a boss behind a barrier, with his dash and smash; he stays still until the showtime.</summary>
    static EnemyBoss_Trez BuildTrez(string name, Vector3 position)
    {
        // Trez sits on the enemy layer with 3 HP. One CharacterController serves as both his main
        // collider and his mover.
        var go = new GameObject(name);
        go.layer = ProjectConstants.Layers.ENEMY;
        go.transform.position = position;
        var mover = go.AddComponent<CharacterController>();
        mover.center = new Vector3(0f, 1.5f, 0f);
        var trez = go.AddComponent<EnemyBoss_Trez>();
        trez.enemyId = EnemyId.Trez;
        trez.entityTag = EntityTag.Enemy;
        trez.hpMax = 3;
        trez.mainCollider = mover;
        trez.mover = mover;
        trez.statusEffectController = Add<StatusEffectController>("StatusEffects", go.transform);
        trez.objectFlasher = go.AddComponent<RendererFlasher>();
        var model = Add<AnimationController_Trez>("Model", go.transform);
        model.animator = model.gameObject.AddComponent<Animator>();
        trez.animationController = model;
        trez.mainRenderer = model.gameObject.AddComponent<MeshRenderer>();
        // Both form material lists are empty arrays.
        trez.materials_NormalForm = new Material[0];
        trez.materials_BerserkForm = new Material[0];
        // His barrier has 3 HP and starts inactive.
        trez.barrier = Add<Barrier>("Barrier", go.transform);
        trez.barrier.hpMax = 3;
        trez.barrier.gameObject.SetActive(false);
        trez.dashSmashHitBox_Normal = Add<HitBox>("DashSmashHitBox", go.transform);
        trez.dashSmashHitBox_Berserk = Add<HitBox>("DashSmashHitBox_Berserk", go.transform);
        trez.dashDamageTrigger_Normal = Add<DamageTrigger>("DashDamageTrigger", go.transform);
        trez.dashDamageTrigger_Berserk = Add<DamageTrigger>("DashDamageTrigger_Berserk", go.transform);
        trez.dashChargeEffect = ModeChild("DashChargeEffect", go.transform);
        trez.dashEffect_Normal = ModeChild("DashEffect", go.transform);
        trez.dashEffect_Berserk = ModeChild("DashEffect_Berserk", go.transform);
        trez.berserkEffect = ModeChild("BerserkEffect", go.transform);
        // Both hit boxes and both damage triggers start inactive, as do the four effect objects
        // below.
        foreach (Component part in new Component[] { trez.dashSmashHitBox_Normal, trez.dashSmashHitBox_Berserk, trez.dashDamageTrigger_Normal, trez.dashDamageTrigger_Berserk })
            part.gameObject.SetActive(false);
        foreach (GameObject effect in new[] { trez.dashChargeEffect, trez.dashEffect_Normal, trez.dashEffect_Berserk, trez.berserkEffect }) effect.SetActive(false);
        // The Trez component itself is disabled, so its update work waits until something enables
        // it.
        trez.enabled = false;
        return trez;
    }

    /// <summary>
    /// Creates a spawner named PlayerSpawner_ plus the id, with its spawn order and a world
    /// position.
    /// </summary>
    static PlayerSpawner ModeSpawner(CharacterId id, Transform parent, Vector3 position, int order)
    {
        var spawner = Add<PlayerSpawner>("PlayerSpawner_" + id, parent);
        spawner.characterId = id;
        spawner.order = order;
        spawner.transform.position = position;
        return spawner;
    }

    /// <summary>
    /// SetParent with true keeps the soldier at the world position it was built at.
    /// </summary>
    static EnemyCodeSoldier_Baton ModeSoldier(string name, Transform parent, Vector3 position)
    {
        var soldier = BuildCodeSoldier(name, position);
        soldier.transform.SetParent(parent, true);
        return soldier;
    }

    /// <summary>
    /// Mission Merdeka 2018, the flag of the stadium: after the prologue Bakar and Alicia guard the flag while Ali holds off the
    /// horde (the flag destroyed loses at once, with no revive); the barrier up, the artillery's operators (and the gold
    /// soldiers) are beaten; the siege reveals Lanbetec, who takes on Trez; Trez beaten, Comot switches the stadium's system
    /// on in the control room, the ceremony opens and the ending gives the reward by the gold soldiers beaten.
    /// </summary>
    static void BuildMissionMerdeka2018()
    {
        BuildGameplay<GameManager>();
        var ui = UnityEngine.Object.FindObjectOfType<GameUIManager>();
        // The boss fight locks the camera onto Trez: the scene's camera is the lock-on kind.
        var cameraObject = GameObject.Find("Main Camera");
        // DestroyImmediate removes the follow controller now rather than at the end of the frame,
        // before the lock-on controller is added to the same object.
        UnityEngine.Object.DestroyImmediate(cameraObject.GetComponent<MainCameraController>());
        cameraObject.AddComponent<MainCameraController_TargetLockOnMode>();
        var players = UnityEngine.Object.FindObjectOfType<PlayerPanelController>();
        // The panel gets four stat slots: the first two it already has, then two new ones, one for
        // each of the four party spawners.
        players.playerStatsPanelPositioner = new[] { players.playerStatsPanelPositioner[0], players.playerStatsPanelPositioner[1], Add<RectTransform>("Slot3", players.transform), Add<RectTransform>("Slot4", players.transform) };
        Add<BackgroundMusicController>("BackgroundMusic").musicClip = AudioClip.Create("MissionMerdeka2018", 44100, 1, 44100, false);
        // One silent one-second clip serves as the battle, danger, theme and ceremony music.
        AudioClip music = AudioClip.Create("Battle", 44100, 1, 44100, false);
        var level = ModeChild("Level", null).transform;

        // The cutscenes: each plays its timeline behind the transition view.
        var cutscenes = UnityEngine.Object.FindObjectOfType<CutsceneManager>();
        cutscenes.viewManager = Add<CutsceneViewManager>("CutsceneViewManager", ui.transform);
        cutscenes.viewManager.cutsceneTransitionView = LevelView<UIViewController>("CutsceneTransitionView", cutscenes.viewManager.transform);
        cutscenes.viewManager.letterbox = ModeChild("Letterbox", cutscenes.viewManager.transform);
        cutscenes.viewManager.letterbox.SetActive(false);
        cutscenes.cutsceneObjects = new System.Collections.Generic.List<CutsceneObject>();
        // Creates six cutscenes in this order. Each is an inactive object with a PlayableDirector
        // on a new CutsceneTimeline, which is 2 seconds long unless changed.
        foreach (string name in new[] { "Cutscene_Intro", "Cutscene_BarrierActivation", "Cutscene_ArtilleryAttack", "Cutscene_PlayerLeap", "Cutscene_LanbetecVsTrez", "Cutscene_CeremonyOpening" })
        {
            var cutscene = Add<CutsceneObject>(name, level);
            cutscene.playableDirector = cutscene.gameObject.AddComponent<UnityEngine.Playables.PlayableDirector>();
            cutscene.playableDirector.playableAsset = ScriptableObject.CreateInstance<CutsceneTimeline>();
            cutscene.gameObject.SetActive(false);
            cutscenes.cutsceneObjects.Add(cutscene);
        }

        // The party: Ali (the scene's spawner), Bakar and Alicia by the flag, Comot who leaves in the prologue.
        var aliSpawner = GameObject.Find("PlayerSpawner").GetComponent<PlayerSpawner>();
        // Spawn orders 1 to 3 follow Ali's scene spawner. Bakar and Alicia spawn 3 units either
        // side of x 0 at z 18, and Comot spawns near the start at z 2.
        var bakarSpawner = ModeSpawner(CharacterId.Bakar, level, new Vector3(-3f, 0.1f, 18f), 1);
        var aliciaSpawner = ModeSpawner(CharacterId.Alicia, level, new Vector3(3f, 0.1f, 18f), 2);
        var comotSpawner = ModeSpawner(CharacterId.Comot, level, new Vector3(0f, 0.1f, 2f), 3);
        var npcBakar = AddNPCBehaviour<MissionMerdeka2018.NPCDefender_Bakar>("NPC_Bakar", level);
        npcBakar.agentPlayerSpawner = bakarSpawner;
        // The defenders' guard points are their spawn points at ground level.
        npcBakar.guardPoint = ModePoint("GuardPoint_Bakar", level, new Vector3(-3f, 0f, 18f));
        var npcAlicia = AddNPCBehaviour<MissionMerdeka2018.NPCDefender_Alicia>("NPC_Alicia", level);
        npcAlicia.agentPlayerSpawner = aliciaSpawner;
        npcAlicia.guardPoint = ModePoint("GuardPoint_Alicia", level, new Vector3(3f, 0f, 18f));

        // The flag, its barrier and its panel.
        var flag = Add<MissionMerdeka2018.FlagEntity>("Flag", level);
        // The flag stands at z 20 with the player entity tag and 10 HP. Its barrier, also 10 HP,
        // its stats panel and the panel's warning overlay all start inactive.
        flag.transform.position = new Vector3(0f, 0f, 20f);
        flag.entityTag = EntityTag.Player;
        flag.hpMax = 10;
        flag.mainCollider = flag.gameObject.AddComponent<BoxCollider>();
        var flagBarrier = Add<Barrier>("FlagBarrier", flag.transform);
        flagBarrier.hpMax = 10;
        flagBarrier.gameObject.SetActive(false);
        var flagPanel = Add<MissionMerdeka2018.FlagStatsPanelController>("FlagStatsPanel", ui.transform);
        flagPanel.gameObject.SetActive(false);
        flagPanel.textTotalHpPercent = Add<Text>("TextTotalHpPercent", flagPanel.transform);
        flagPanel.flagHpBar = Add<Image>("FlagHpBar", flagPanel.transform);
        flagPanel.flagHpBarGradient = new Gradient();
        flagPanel.barrierHpPanel = ModeChild("BarrierHpPanel", flagPanel.transform);
        flagPanel.barrierHpBar = Add<Image>("BarrierHpBar", flagPanel.barrierHpPanel.transform);
        flagPanel.flagEntity = flag;
        flagPanel.flagBarrier = flagBarrier;
        flagPanel.warningOverlay = ModeChild("WarningOverlay", flagPanel.transform);
        flagPanel.warningOverlay.SetActive(false);

        // The horde that comes at the flag from both gates.
        var horde = Add<MissionMerdeka2018.EnemyHordeManager>("EnemyHordeManager", level);
        horde.attackTarget = flag;
        // At most 4 horde enemies are alive at once. They spawn 1 or 2 at a time every 2 to 4
        // seconds, from gates at x -10 and 10, z 30, all from one soldier prefab.
        horde.maxAliveEnemyCount = 4;
        horde.spawnCountRange = new IntRange(1, 2);
        horde.spawnIntervalRange = new FloatRange(2f, 4f);
        horde.spawnPoints = new[] { ModePoint("HordeGate1", level, new Vector3(-10f, 0f, 30f)), ModePoint("HordeGate2", level, new Vector3(10f, 0f, 30f)) };
        horde.spawnedEnemiesContainer = ModeChild("HordeEnemies", level).transform;
        horde.enemySpawnInfoList = new[] { new MissionMerdeka2018.EnemyHordeManager.EnemySpawnInfo { enemyPrefab = Engine.BuildAsset(() => BuildCodeSoldier("HordeCodeSoldier", Vector3.zero).gameObject).GetComponent<GenericEnemy>() } };

        // The artillery: two pieces with their operators, the gold soldiers and the others.
        var artilleryEnemies = ModeChild("ArtilleryEnemies", level);
        var artilleryGroup = ModeChild("ArtilleryWeapons", level);
        var artilleryWeapons = new MissionMerdeka2018.ArtilleryWeapon[2];
        for (int i = 0; i < 2; i++)
        {
            var piece = Add<MissionMerdeka2018.ArtilleryWeapon>("Artillery" + (i + 1), artilleryGroup.transform);
            // The pieces sit at x = -12 + 24i, so at -12 and 12, at z 45. Each has one operator 2
            // units behind it along negative z, at z 43.
            piece.transform.position = new Vector3(-12f + 24f * i, 0f, 45f);
            piece.isOn = true;
            piece.projectileWeapon = Add<ProjectileWeapon>("Cannon", piece.transform);
            piece.projectileWeapon.projectilePrefab = BuildModeProjectile<Projectile>("ArtilleryShell", 10f);
            piece.projectileWeapon.firingPoint = piece.projectileWeapon.transform;
            piece.operators = new Entity[] { ModeSoldier("ArtilleryOperator" + (i + 1), artilleryEnemies.transform, piece.transform.position + Vector3.back * 2f) };
            artilleryWeapons[i] = piece;
        }
        // The weapon and operator groups both start inactive. The artillery event holds both.
        artilleryGroup.SetActive(false);
        artilleryEnemies.SetActive(false);
        var goldPanel = LevelView<MissionMerdeka2018.GoldEnemyPanelController>("GoldEnemyPanel", ui.transform);
        goldPanel.textEnemyCount = Add<Text>("TextEnemyCount", goldPanel.transform);
        var goldEnemies = ModeChild("GoldEnemies", level);
        for (int i = 0; i < 2; i++)
        {
            // Two gold soldiers stand at x -6 and 6, z 40. Each one's death calls OnKilled on the
            // GoldEnemyTag added to that same soldier.
            var gold = ModeSoldier("GoldCodeSoldier" + (i + 1), goldEnemies.transform, new Vector3(-6f + 12f * i, 0f, 40f));
            gold.OnEntityDeath.AddListener(gold.gameObject.AddComponent<MissionMerdeka2018.GoldEnemyTag>().OnKilled);
        }
        goldEnemies.SetActive(false);
        var otherEnemies = ModeChild("OtherEnemies", level);
        ModeSoldier("CodeSoldier", otherEnemies.transform, new Vector3(0f, 0f, 42f));
        otherEnemies.SetActive(false);

        // The siege: the soldiers round the flag's pillar, one of them Lanbetec in disguise; Trez behind them.
        var flagPillar = ModeChild("FlagPillar", level);
        var siegeEnemies = ModeChild("SiegeEnemies", level);
        // The disguised soldier stands at (0, 0, 26) between two siege soldiers at x -4 and 4.
        // Only those two are in the array and have their component disabled; the disguised one
        // stays enabled.
        var disguised = ModeSoldier("CodeSoldierInDisguise", siegeEnemies.transform, new Vector3(0f, 0f, 26f));
        var siegeSoldiers = new EnemyCodeSoldier[] { ModeSoldier("SiegeCodeSoldier1", siegeEnemies.transform, new Vector3(-4f, 0f, 26f)), ModeSoldier("SiegeCodeSoldier2", siegeEnemies.transform, new Vector3(4f, 0f, 26f)) };
        foreach (EnemyCodeSoldier soldier in siegeSoldiers) soldier.enabled = false;
        EnemyBoss_Trez trez = BuildTrez("Trez", new Vector3(0f, 0f, 30f));
        // Trez joins the siege group and keeps his world position at z 30. The whole group starts
        // inactive.
        trez.transform.SetParent(siegeEnemies.transform, true);
        siegeEnemies.SetActive(false);
        PlayerEntity lanbetec = BuildPlayerLanbetec();
        // Lanbetec starts inactive at the disguised soldier's spot, 0.1 up.
        lanbetec.transform.position = new Vector3(0f, 0.1f, 26f);
        lanbetec.gameObject.SetActive(false);
        // By the fight, the portals of his camouflage suit and holo landmine (his world 3 levels, which hold them too, are behind a level pass).
        BuildLanbetecGadgetPortals(new Vector3(-1f, 0f, 20f));

        // The control room (Comot's floor switch turns the stadium's system on) and the stadium of the ceremony.
        var controlRoom = ModeChild("ControlRoom", level);
        // The stadium system is a Door that lists the floor switch among its switches.
        var stadiumSystem = Add<Door>("StadiumSystem", controlRoom.transform);
        var systemSwitch = Add<FloorSwitch>("SystemSwitch", controlRoom.transform);
        // The floor switch is set not to turn off when nothing is above it. It has its own
        // renderer and a box trigger relay.
        systemSwitch.turnOffIfNothingAbove = false;
        systemSwitch.switchRenderer = systemSwitch.gameObject.AddComponent<MeshRenderer>();
        systemSwitch.switchTrigger = Add<CollisionMessageRelay>("SystemSwitchTrigger", systemSwitch.transform);
        systemSwitch.switchTrigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        stadiumSystem.switches.Add(systemSwitch);
        controlRoom.SetActive(false);
        var stadium = ModeChild("Stadium", level);
        // Two projector lights in the stadium are handed to the ceremony.
        var projectorLights = new SwitchableObject[] { Add<SwitchableObject>("ProjectorLight1", stadium.transform), Add<SwitchableObject>("ProjectorLight2", stadium.transform) };

        // The events are created from the ending back to the prologue, because each event holds a
        // reference to the next one, which must already exist.
        var ending = Add<MissionMerdeka2018.Event_Ending>("Event_Ending");
        ending.perfectReward = new Reward(RewardType.Currency, "", 1000);
        ending.alternativePerfectReward = new Reward(RewardType.Currency, "", 1000);
        ending.standardReward = new Reward(RewardType.Currency, "", 500);
        ending.alternativeStandardReward = new Reward(RewardType.Currency, "", 500);
        ending.endingOverlay = LevelView<UIViewController>("EndingOverlay", ui.transform);
        ending.endingPanelController = LevelView<UIViewController>("EndingPanel", ui.transform);
        ending.goldEnemyPanelController = goldPanel;

        var ceremony = Add<MissionMerdeka2018.Event_CeremonyOpening>("Event_CeremonyOpening");
        ceremony.stadium = stadium;
        // The ceremony and the prologue list the same four spawners, with Ali's first.
        ceremony.playerSpawners = new[] { aliSpawner, bakarSpawner, aliciaSpawner, comotSpawner };
        ceremony.controlRoom = controlRoom;
        ceremony.objectsToActivate = new GameObject[0];
        // The ceremony deactivates the flag pillar and activates no objects.
        ceremony.objectsToDeactivate = new GameObject[] { flagPillar };
        ceremony.projectorLights = projectorLights;
        ceremony.ceremonyMusic = music;
        ceremony.event_Ending = ending;

        var activated = Add<MissionMerdeka2018.Event_StadiumSystemActivated>("Event_StadiumSystemActivated");
        activated.event_CeremonyOpening = ceremony;
        // When the stadium system Door opens, it plays the system-activated event, which leads to
        // the ceremony.
        stadiumSystem.doorOpenedEvent.AddListener(activated.PlayEvent);

        var activation = Add<MissionMerdeka2018.Event_StadiumSystemActivation>("Event_StadiumSystemActivation");
        activation.controlRoom = controlRoom;
        activation.playerSpawner_Comot = comotSpawner;
        // Comot's spawn point is (0, 0.1, -10) in the control room, 2 units from the switch, which
        // is moved to z -12 below.
        activation.playerSpawnPoint = ModePoint("ControlRoomSpawnPoint", controlRoom.transform, new Vector3(0f, 0.1f, -10f));
        activation.stadiumSystem = stadiumSystem;
        systemSwitch.transform.position = new Vector3(0f, 0f, -12f);

        var trezDefeated = Add<MissionMerdeka2018.Event_TrezDefeated>("Event_TrezDefeated");
        trezDefeated.playerLanbetec = lanbetec;
        trezDefeated.enemyBoss_Trez = trez;
        trezDefeated.enemyGroup = siegeEnemies;
        trezDefeated.enemyCodeSoldiers = siegeSoldiers;
        trezDefeated.event_StadiumSystemActivation = activation;
        // Trez's death plays the Trez-defeated event, which leads to the system activation.
        trez.OnEntityDeath.AddListener(trezDefeated.PlayEvent);

        var showtime = Add<MissionMerdeka2018.Event_LanbetecShowtime>("Event_LanbetecShowtime");
        showtime.playerLanbetec = lanbetec;
        showtime.playerSpawner_Bakar = bakarSpawner;
        showtime.playerSpawner_Alicia = aliciaSpawner;
        showtime.fightAreaBoundary = ModeChild("FightAreaBoundary", level);
        // The fight area boundary starts inactive.
        showtime.fightAreaBoundary.SetActive(false);
        showtime.flagPillar = flagPillar;
        showtime.enemyCodeSoldiers = siegeSoldiers;
        showtime.enemyBoss_Trez = trez;
        showtime.standbyPoint_Trez = ModePoint("StandbyPoint_Trez", level, new Vector3(0f, 0f, 30f));
        showtime.standbyPoint_Lanbetec = ModePoint("StandbyPoint_Lanbetec", level, new Vector3(0f, 0.1f, 22f));
        // The boss fight camera is pitched 45 degrees with an offset 2 up. Trez stands by at z 30
        // and Lanbetec at z 22.
        showtime.bossFightCameraAngles = new Vector3(45f, 0f, 0f);
        showtime.bossFightCameraOffset = new Vector3(0f, 2f, 0f);
        showtime.bossWarningViewController = LevelView<UIViewController>("BossWarningView", ui.transform);
        showtime.battleMusic = music;

        var siege = Add<MissionMerdeka2018.Event_EnemySiege>("Event_EnemySiege");
        siege.flagPillar = flagPillar;
        siege.npc_Bakar = npcBakar;
        siege.npc_Alicia = npcAlicia;
        siege.playerSpawner_Bakar = bakarSpawner;
        siege.playerSpawner_Alicia = aliciaSpawner;
        // Bakar and Alicia stand by at x -3 and 3, z 20, beside the flag. The three camera focus
        // points sit at z 10, 14 and 18, at heights 12, 8 and 8.
        siege.playerStandbyPoint1 = ModePoint("PlayerStandbyPoint1", level, new Vector3(-3f, 0.1f, 20f));
        siege.playerStandbyPoint2 = ModePoint("PlayerStandbyPoint2", level, new Vector3(3f, 0.1f, 20f));
        siege.siegeEventFocusPoint = ModePoint("SiegeFocusPoint", level, new Vector3(0f, 12f, 10f));
        siege.playersInDangerFocusPoint = ModePoint("PlayersInDangerFocusPoint", level, new Vector3(0f, 8f, 14f));
        siege.lanbetecRevelationFocusPoint = ModePoint("LanbetecRevelationFocusPoint", level, new Vector3(0f, 8f, 18f));
        siege.lanbetecRevelationEffect = ModeChild("LanbetecRevelationEffect", level);
        siege.lanbetecRevelationEffect.SetActive(false);
        siege.enemyGroup = siegeEnemies;
        siege.codeSoldierInDisguise = disguised;
        siege.enemyCodeSoldiers = siegeSoldiers;
        siege.playerLanbetec = lanbetec;
        siege.dangerMusic = music;
        siege.lanbetecTheme = music;
        siege.event_LanbetecShowtime = showtime;

        // The artillery event gets the flag, its barrier object, the weapon and enemy groups and
        // both panels, and hands over to the siege.
        var artillery = Add<MissionMerdeka2018.Event_ArtilleryAttack>("Event_ArtilleryAttack");
        artillery.targetToProtect = flag;
        artillery.flagBarrier = flagBarrier.gameObject;
        artillery.playerDestination = ModePoint("ArtilleryPlayerDestination", level, new Vector3(0f, 0.1f, 38f));
        artillery.artilleryWeaponsGroup = artilleryGroup;
        artillery.artilleryWeapons = artilleryWeapons;
        artillery.flagStatsPanel = flagPanel;
        artillery.goldEnemyPanel = goldPanel;
        artillery.goldEnemyGroup = goldEnemies;
        artillery.othersEnemyGroup = otherEnemies;
        artillery.enemyGroup = artilleryEnemies;
        artillery.event_EnemySiege = siege;

        var defense = Add<MissionMerdeka2018.Event_DefenseOfTheFlag>("Event_DefenseOfTheFlag");
        defense.targetToProtect = flag;
        // The defense sets 4 destroyed enemies as its objective. The entrance hooks sit 3 up at x
        // -10 and 10, z 28, near the horde gates.
        defense.objectiveDestroyedEnemyCount = 4;
        defense.npc_Bakar = npcBakar;
        defense.npc_Alicia = npcAlicia;
        defense.enemyHordeManager = horde;
        defense.flagStatsPanelController = flagPanel;
        defense.entranceHooks = new[] { BuildHookPoint("EntranceHook1", level, new Vector3(-10f, 3f, 28f)), BuildHookPoint("EntranceHook2", level, new Vector3(10f, 3f, 28f)) };
        defense.event_ArtilleryAttack = artillery;

        // The prologue shakes the scene's camera through a CameraShakeBehaviour added here, and
        // hands over to the defense.
        var prologue = Add<MissionMerdeka2018.Event_Prologue>("Event_Prologue");
        prologue.playerSpawners = new[] { aliSpawner, bakarSpawner, aliciaSpawner, comotSpawner };
        prologue.playerSpawner_Comot = comotSpawner;
        prologue.cameraFocusPoint = ModePoint("PrologueCameraPoint", level, new Vector3(0f, 10f, 8f));
        prologue.cameraShaker = cameraObject.AddComponent<CameraShakeBehaviour>();
        prologue.quakeSound = AudioClip.Create("Quake", 44100, 1, 44100, false);
        prologue.battleMusic = music;
        prologue.event_DefenseOfTheFlag = defense;
    }
}

/// <summary>A cutscene's timeline asset (the timelines are not shipped): it runs for its length.</summary>
public class CutsceneTimeline : UnityEngine.Playables.PlayableAsset
{
    /// <summary>
    /// The length in seconds, 2 unless set; the duration getter reports it.
    /// </summary>
    public double length = 2;

    public override double duration { get { return length; } }
}

/// <summary>
/// The transitions of the tower camera rig's animator controller (the controller asset is not shipped): it enters
/// FocusTower, then TowerRoaming, which goes on to TowerExit once readyToExit is set. Each transition leaves after its
/// state has played once and takes a quarter second, during which the state left is still the current one.
/// </summary>
public class TowerCameraRigTransitions : MonoBehaviour
{
    public Animator animator;
    /// <summary>
    /// A normalized time of 1 is one full play of a state, and 1.25 adds a quarter of that state's
    /// length. For a 2-second clip, the state is left 2.5 seconds after it began.
    /// </summary>
    const float TransitionEnd = 1.25f;

    /// <summary>
    /// Runs each frame and moves the rig through FocusTower, TowerRoaming and TowerExit. TowerExit
    /// has no next state, so the rig stays in it.
    /// </summary>
    void Update()
    {
        // The ending creates this Animator disabled, so nothing plays until it is enabled.
        if (!animator.enabled) return;
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        // A zero short name hash is taken to mean there is no current state, so FocusTower is
        // started. TowerRoaming moves on at 1.25 only while readyToExit is true; otherwise it
        // stays in TowerRoaming.
        if (state.shortNameHash == 0) animator.Play("FocusTower", 0, 0f);
        else if (state.IsName("FocusTower") && state.normalizedTime >= TransitionEnd) animator.Play("TowerRoaming", 0, 0f);
        else if (state.IsName("TowerRoaming") && state.normalizedTime >= TransitionEnd && animator.GetBool("readyToExit")) animator.Play("TowerExit", 0, 0f);
    }
}
