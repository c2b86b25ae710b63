/*
 * Registers a builder for the opening movie, for each level scene and for the level prefabs, and
 * builds those scenes from the game's components in code. BuildLevel starts from BuildGameplay,
 * which lays out the managers, camera, floor, in-level UI and Ali's spawner. It then adds the
 * shared content, the extras chosen by level number and the poster board. BuildLevelUI creates
 * each view inactive through LevelView, stores it in its GameUIManager field, and ends by passing
 * the HUD's virtual pad to BuildLevelMenus. The Tap helpers press built buttons through a
 * simulated left click.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Pathfinding;

/// <summary>
/// The level scenes: the opening movie, each level of WorldLevelData built from the game's real classes
/// (game manager, in-level UI, the player from PlayerSpawner, enemies, crons, the goal), and the prefabs they load.
/// </summary>
public static partial class Scenes
{
    /// <summary>Levels whose scene rates stars by clear time (CustomLevelStarsCalculator_TimeBased).</summary>
    static readonly int[] TimeBasedStarLevels = { 3 };

    /// <summary>The level whose scene holds the gadget portals of Ali's yoyo shield and yoyo hook.</summary>
    public const int YoyoGadgetPortalsLevel = 4;

    /// <summary>
    /// Worlds are read from 1 upward until GetWorldLevelInfo returns null, so world numbers must
    /// run without a gap: a missing world ends the walk, and no later world's levels are
    /// registered. Within a world, levels run from startLevel to lastLevel inclusive, each under
    /// the scene name LevelInfoManager gives it.
    /// </summary>
    static partial void RegisterLevelScenes()
    {
        SceneManager.Register(ProjectConstants.Scenes.OPENING_MOVIE, BuildOpeningMovie);
        for (int world = 1; LevelInfoManager.GetWorldLevelInfo(world) != null; world++)
        {
            WorldLevelInfo info = LevelInfoManager.GetWorldLevelInfo(world);
            for (int level = info.startLevel; level <= info.lastLevel; level++)
            {
                // A copy per iteration is needed because a for loop shares one variable across its
                // iterations; a lambda capturing level itself would see its final value, lastLevel
                // + 1, and every scene would build that level.
                int l = level;
                SceneManager.Register(LevelInfoManager.GetLevelSceneName(l), () => BuildLevel(l));
            }
        }

        // Each resource entry returns the prefab's root GameObject; the intro events differ only
        // in component type, object name and the one-time flag.
        Resources.Register(ProjectConstants.Resources.PLAYER_ALI, BuildPlayerAli);
        Resources.Register(ProjectConstants.Resources.GENERIC_LEVEL_INTRO_EVENT, () => LevelEvent<LevelIntroEvent>("GenericLevelIntroEvent"));
        // Only these three world 1 intros pass true for playOneTimeOnly; every other event keeps
        // the default false.
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_1_LEVEL_1, () => LevelEvent<LevelIntro_Level_1>("LevelIntro_World_1_Level_1", true));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_1_LEVEL_2, () => LevelEvent<LevelIntro_Level_2>("LevelIntro_World_1_Level_2", true));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_1_LEVEL_3, () => LevelEvent<LevelIntro_Level_3>("LevelIntro_World_1_Level_3", true));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_1_LEVEL_4, () => LevelEvent<LevelIntroEvent>("LevelIntro_World_1_Level_4"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_1_LEVEL_6, () => LevelEvent<LevelIntroEvent>("LevelIntro_World_1_Level_6"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_1_LEVEL_40, () => LevelEvent<LevelIntroEvent>("LevelIntro_World_1_Level_40"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_1_LEVEL_48, () => LevelEvent<LevelIntroEvent>("LevelIntro_World_1_Level_48"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_1_LEVEL_50, () => LevelEvent<LevelIntroEvent>("LevelIntro_World_1_Level_50"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_2_LEVEL_1, () => LevelEvent<LevelIntro_World_2_Level_1>("LevelIntro_World_2_Level_1"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_2_LEVEL_3, () => LevelEvent<LevelIntro_World_2_Level_3>("LevelIntro_World_2_Level_3"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_2_LEVEL_14, () => LevelEvent<LevelIntro_World_2_Level_14>("LevelIntro_World_2_Level_14"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_2_LEVEL_17, () => LevelEvent<LevelIntro_World_2_Level_17>("LevelIntro_World_2_Level_17"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_2_LEVEL_20, () => LevelEvent<LevelIntro_World_2_Level_20>("LevelIntro_World_2_Level_20"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_2_LEVEL_23, () => LevelEvent<LevelIntro_World_2_Level_23>("LevelIntro_World_2_Level_23"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_3_LEVEL_1, () => LevelEvent<LevelIntro_World_3_Level_1>("LevelIntro_World_3_Level_1"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_3_LEVEL_9, () => LevelEvent<LevelIntro_World_3_Level_9>("LevelIntro_World_3_Level_9"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_3_LEVEL_22, () => LevelEvent<LevelIntro_World_3_Level_22>("LevelIntro_World_3_Level_22"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_WORLD_3_LEVEL_24, () => LevelEvent<LevelIntro_World_3_Level_24>("LevelIntro_World_3_Level_24"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_MISSION_MERDEKA2017, () => LevelEvent<LevelIntroEvent>("LevelIntro_MissionMerdeka2017"));
        Resources.Register(ProjectConstants.Resources.TUTORIAL_EVENT, () => LevelEvent<TutorialEvent>("TutorialEvent"));
        // The item objects of ScenesLevelMenus.cs are registered in this same pass, after the
        // level prefabs.
        RegisterLevelMenus();
    }

    /// <summary>
    /// Creates a bare GameObject named after the event, adds T, sets its one-time flag and returns
    /// the object rather than the component, as the resource builders above expect.
    /// </summary>
    static GameObject LevelEvent<T>(string name, bool playOneTimeOnly = false) where T : GameEventObject
    {
        T e = new GameObject(name).AddComponent<T>();
        e.playOneTimeOnly = playOneTimeOnly;
        return e.gameObject;
    }

    /// <summary>The opening movie before level 1: its frames shown in turn, then the first level.</summary>
    static void BuildOpeningMovie()
    {
        var panel = Add<SplashImagePanelController>("OpeningMoviePanel");
        panel.splashImage = Add<Image>("Frame", panel.transform);
        panel.imageInfoList = new[] { new SplashImageInfo { duration = 1f }, new SplashImageInfo { duration = 1f } };
        // The scene name comes from the same LevelInfoManager lookup that registration uses, so it
        // names the scene registered for level 1.
        panel.nextSceneName = LevelInfoManager.GetLevelSceneName(1);
    }

    /// <summary>
    /// A level scene: the gameplay (BuildGameplay), two code soldiers ahead of the player, two cron blocks on the way,
    /// the goal at the end and a poster board.
    /// </summary>
    public static LevelModeGameManager BuildLevel(int level)
    {
        // The mech level is built entirely by BuildMechLevel; none of the steps below, including
        // the poster board, run for it.
        if (level == MechLevel) return BuildMechLevel();
        var gameManager = BuildGameplay<LevelModeGameManager>();
        // For a listed level the calculator goes on the game manager's own object. The thresholds
        // step down from 3 stars at 30 to 1 star at 90, each star level 30 more than the one
        // before.
        if (Array.IndexOf(TimeBasedStarLevels, level) >= 0)
        {
            var stars = gameManager.gameObject.AddComponent<CustomLevelStarsCalculator_TimeBased>();
            stars.timeForStars3 = 30f;
            stars.timeForStars2 = 60f;
            stars.timeForStars1 = 90f;
            gameManager.customLevelStarsCalculator = stars;
        }

        // World 3's first level starts with Lanbetec in the party; its intro takes him out for the level. In the next he plays.
        if (level == LevelInfoManager.GetWorldLevelInfo(3).startLevel || level == LanbetecGadgetsLevel)
        {
            // The condition above reads world 3's info for every level that gets this far, so
            // world 3 must exist in LevelInfoManager or BuildLevel fails with a null reference.
            // This second spawner's order of 1 and its x of 2 set it apart from Ali's spawner,
            // which BuildGameplay places at (0, 0.1, 0).
            var lanbetec = Add<PlayerSpawner>("PlayerSpawner_Lanbetec");
            lanbetec.characterId = CharacterId.Lanbetec;
            // Its prefab is built once through Engine.BuildAsset, and the spawner keeps the
            // PlayerEntity component rather than the object.
            lanbetec.playerPrefab = Engine.BuildAsset(() => BuildPlayerLanbetec().gameObject).GetComponent<PlayerEntity>();
            lanbetec.order = 1;
            lanbetec.transform.position = new Vector3(2f, 0.1f, 0f);
        }

        // Content comes after BuildGameplay so the soldiers, crons and goal stand on its floor,
        // whose top is at y = 0.
        BuildLevelContent();
        BuildWorldEnding(level);
        // The level-specific extras are added on top of the shared content; none of them replaces
        // the soldiers, crons or goal.
        if (level == YoyoGadgetPortalsLevel)
        {
            BuildGadgetPortal(GadgetId.YoyoShield, new Vector3(-2f, 0f, 1f));
            BuildGadgetPortal(GadgetId.YoyoHook, new Vector3(2f, 0f, 1f));
        }
        if (level == LanbetecGadgetsLevel) BuildLanbetecGadgetsContent();
        if (level == HoverSuitPortalLevel) BuildHoverSuitContent();
        // The poster board comes last and is built for every level except the mech level.
        BuildPosters();
        return gameManager;
    }

    /// <summary>A story level's poster board, which shows the poster ad that the game's server has for the level.</summary>
    static void BuildPosters()
    {
        var posters = Add<PosterObjectManager>("PosterObjectManager");
        var poster = Add<PosterObject>("Poster");
        // One poster at (-6, 2, 10); its MeshRenderer gets a new Material from the Standard
        // shader, and the manager's list holds just that poster.
        poster.transform.position = new Vector3(-6f, 2f, 10f);
        poster.contentRenderer = poster.gameObject.AddComponent<MeshRenderer>();
        poster.contentRenderer.sharedMaterial = new Material(Shader.Find("Standard"));
        posters.posterObjects = new[] { poster };
    }

    /// <summary>What stands in a level: two soldiers, two cron blocks on the way, a hook point and the goal.</summary>
    public static void BuildLevelContent()
    {
        // Everything sits along +z from the player's start at the origin: a cron at z = 4,
        // soldiers at 8 and 12, a cron at 14 and the goal at 20, with the hook point off to the
        // side at x = -5. Each cron block is worth 10.
        BuildCodeSoldier("CodeSoldier1", new Vector3(0f, 0f, 8f));
        BuildCodeSoldier("CodeSoldier2", new Vector3(3f, 0f, 12f));
        BuildCronBlock("CronBlock1", new Vector3(0f, 1f, 4f), 10);
        BuildCronBlock("CronBlock2", new Vector3(0f, 1f, 14f), 10);
        BuildHookPoint("HookPoint", null, new Vector3(-5f, 1f, 3f));

        // The goal's BoxCollider is a trigger with default size, so the player passes into it
        // rather than being stopped by it.
        var goal = Add<LevelGoalTrigger>("LevelGoal");
        goal.transform.position = new Vector3(0f, 0f, 20f);
        goal.gameObject.AddComponent<BoxCollider>().isTrigger = true;
    }

    /// <summary>
    /// What every play scene holds: the persistent managers a scene brings, the game manager of type
    /// <typeparamref name="T"/>, the event manager, the camera, the floor, the in-level UI and the spawner of Ali.
    /// </summary>
    public static T BuildGameplay<T>() where T : GameManager
    {
        // The shared managers are each their own root object; only the game manager's type varies,
        // chosen by the caller through T, as BuildLevel does with LevelModeGameManager.
        Add<GameSceneManager>("GameSceneManager");
        Add<GameDataManager>("GameDataManager");
        var ads = Add<MobileAdsManager>("MobileAdsManager");
        ads.interstitialAdsProvider = MobileAdsProvider.IronSource;
        ads.rewardedVideoProvider = MobileAdsProvider.IronSource;
        var gameManager = Add<T>("GameManager");
        // The revival cost parameters are the same in every play scene: baseLevel 1, limit 100,
        // baseCost 20, costIncrement 10.
        gameManager.revivalCostUpgradeInfo = new UpgradeInfo { baseLevel = 1, limit = 100, baseCost = 20, costIncrement = 10 };
        Add<GameEventManager>("GameEventManager");
        Add<CutsceneManager>("CutsceneManager");
        Add<GameInput>("GameInput");
        Add<PlayerCharactersManager>("PlayerCharactersManager");

        var camera = Add<Camera>("Main Camera");
        // The MainCamera tag is what lets Camera.main return this camera.
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<TimeScaleController>();
        camera.gameObject.AddComponent<MainCameraController>();
        // Raised 10 and set back 10 with a 45 degree downward pitch, its forward ray meets the
        // floor top at the origin, where the player spawns, and it looks along +z toward the goal.
        camera.transform.position = new Vector3(0f, 10f, -10f);
        camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);

        // A 40 × 1 × 60 box centred at (0, -0.5, 10) spans x from -20 to 20, y from -1 to 0 and z
        // from -20 to 40. Its top is therefore y = 0, and it reaches past the goal at z = 20.
        var floor = Add<BoxCollider>("Floor");
        floor.gameObject.layer = ProjectConstants.Layers.PLATFORM;
        floor.size = new Vector3(40f, 1f, 60f);
        floor.transform.position = new Vector3(0f, -0.5f, 10f);

        // The camera must exist before the UI, since the canvas takes it as worldCamera.
        BuildLevelUI(camera);

        var spawner = Add<PlayerSpawner>("PlayerSpawner");
        spawner.characterId = CharacterId.Ali;
        // Ali's spawner stands 0.1 above the floor top, at the point the camera looks at.
        spawner.transform.position = new Vector3(0f, 0.1f, 0f);
        return gameManager;
    }

    static void BuildLevelUI(Camera camera)
    {
        // The HUD and everything under it start active; every other view is made through LevelView
        // and starts inactive until it is shown. Each view is stored in its GameUIManager field as
        // it is built.
        var ui = Add<GameUIManager>("GameUI");
        ui.canvas = ui.gameObject.AddComponent<Canvas>();
        ui.canvas.worldCamera = camera;
        Transform root = ui.transform;

        var hud = Add<CanvasGroup>("HUD", root);
        ui.hudCanvasGroup = hud;
        ui.cronPanelController = Add<CronPanelController>("CronPanel", hud.transform);
        ui.cronPanelController.textCronCount = Add<Text>("TextCronCount", ui.cronPanelController.transform);
        var pause = Add<ButtonPauseMenu>("PauseButton", hud.transform);
        // The pause component and its Button share one object, and the click calls ShowMenu on
        // this pause instance.
        pause.gameObject.AddComponent<Button>().onClick.AddListener(pause.ShowMenu);

        var players = Add<PlayerPanelController>("PlayerPanel", hud.transform);
        players.content = new GameObject("Content");
        // SetParent with worldPositionStays false keeps the child's local values, so the child
        // sits at its parent's origin. The same form is used for every plain child object in these
        // builders.
        players.content.transform.SetParent(players.transform, false);
        // Two RectTransform slots give positions for two stats panels; the panel prefab is built
        // once through Engine.BuildAsset from BuildPlayerStatsPanel.
        players.playerStatsPanelPositioner = new[] { Add<RectTransform>("Slot1", players.transform), Add<RectTransform>("Slot2", players.transform) };
        players.playerStatsPanelPrefab = Engine.BuildAsset(BuildPlayerStatsPanel).GetComponent<PlayerStatsPanelController>();

        // The pad hangs under the HUD, which is where the last step of this method finds it with
        // GetComponentInChildren.
        BuildVirtualPad(hud.transform, ui.canvas);

        // A second cron panel, separate from the HUD's, held as a closed view under the UI root.
        ui.playerCronPanel = LevelView<PlayerCronPanelController>("PlayerCronPanel", root);
        ui.playerCronPanel.textCronCount = Add<Text>("TextCronCount", ui.playerCronPanel.transform);

        var ready = LevelView<UIViewController>("GameReadyView", root);
        // The ready view is set to close on its own, as the item reward panel is in
        // BuildLevelMenus.
        ready.autoClose = true;
        ui.gameReadyView = ready;

        var pauseMenu = LevelView<PauseMenuController>("PauseMenu", root);
        pauseMenu.textLevelPlayTime = Add<Text>("TextPlayTime", pauseMenu.transform);
        // Only the Retry button is kept on the pause menu; Continue, Quit and the control settings
        // button are wired through their listeners alone.
        pauseMenu.buttonRetry = LevelButton("Retry", pauseMenu.transform, pauseMenu.Retry);
        LevelButton("Continue", pauseMenu.transform, pauseMenu.Continue);
        LevelButton("Quit", pauseMenu.transform, pauseMenu.Quit);
        ui.pauseMenu = pauseMenu;
        LevelButton("ControlSettingsButton", pauseMenu.transform, pauseMenu.ShowControlSettings);
        ui.controlSettingsPanelControllerPrefab = BuildControlSettingsPrefab();

        var result = LevelView<LevelResultViewController>("LevelResultView", root);
        // Three star images, one for each star the result can show.
        result.stars = new[] { Add<Image>("Star1", result.transform), Add<Image>("Star2", result.transform), Add<Image>("Star3", result.transform) };
        result.textLevel = Add<Text>("TextLevel", result.transform);
        result.textClearTime = Add<Text>("TextClearTime", result.transform);
        // timePanel is a plain transform. The score and cron panels are Text objects, and each
        // such object serves both as the panel transform and as its Text field.
        result.timePanel = new GameObject("TimePanel").transform;
        result.timePanel.SetParent(result.transform, false);
        result.scorePanel = Add<Text>("ScorePanel", result.transform).transform;
        result.textScore = result.scorePanel.GetComponent<Text>();
        result.cronPanel = Add<Text>("CronPanel", result.transform).transform;
        result.textCollectedCronCount = result.cronPanel.GetComponent<Text>();
        // The new-highscore label is stored as a Transform, not as its Text.
        result.labelNewHighscore = Add<Text>("LabelNewHighscore", result.transform).transform;
        result.scoreCountAudio = result.gameObject.AddComponent<AudioSource>();
        result.messagePromptDoubleReward = "Watch a video to double your cron?";
        LevelButton("ResultReplay", result.transform, result.Replay);
        LevelButton("ResultContinue", result.transform, result.Continue);
        LevelButton("ResultQuit", result.transform, result.Quit);
        LevelButton("ResultShare", result.transform, result.Share);
        // The share component is added to the result view's own object; its caption and
        // description each carry two format placeholders, {0} and {1}.
        result.facebookShareScore = result.gameObject.AddComponent<FacebookShareScore>();
        result.facebookShareScore.useFacebookSdkFeedShare = true;
        result.facebookShareScore.Link = "https://example.com/game";
        result.facebookShareScore.Picture = "https://example.com/game/icon.png";
        result.facebookShareScore.Name = "Mission Merdeka";
        result.facebookShareScore.Caption = "Scored {0} on level {1}";
        result.facebookShareScore.Description = "Can you beat {0} on level {1}?";

        var win = LevelView<GameWinViewController>("GameWinView", root);
        win.levelResultViewController = result;
        // Each clip is 44100 samples of one channel at 44100 Hz, so one second long. It is created
        // without streaming and has no data written, so it holds silence.
        win.music = AudioClip.Create("Win", 44100, 1, 44100, false);
        win.backgroundMusic = AudioClip.Create("WinBackground", 44100, 1, 44100, false);
        ui.gameWinView = win;

        var revival = LevelView<RevivalViewController>("RevivalView", root);
        revival.textRevivalCost = Add<Text>("TextRevivalCost", revival.transform);
        revival.textTitle = Add<Text>("TextTitle", revival.transform);
        revival.timer = Add<Slider>("Timer", revival.transform);
        // Yes and No both call MakeDecisionWithRevivalCost and differ only in the flag; the Yes
        // and video buttons are kept on the controller, No only through its listener.
        revival.buttonYes = LevelButton("ReviveYes", revival.transform, () => revival.MakeDecisionWithRevivalCost(true));
        revival.buttonShowVideoAd = LevelButton("ReviveVideo", revival.transform, revival.ShowRewardedVideo);
        LevelButton("ReviveNo", revival.transform, () => revival.MakeDecisionWithRevivalCost(false));

        var lose = LevelView<GameOverViewController>("GameOverView", root);
        // The game over view is given the revival view built just above; its retry and quit
        // buttons sit under a separate Buttons object.
        lose.revivalViewController = revival;
        lose.buttons = new GameObject("Buttons");
        lose.buttons.transform.SetParent(lose.transform, false);
        LevelButton("GameOverRetry", lose.buttons.transform, lose.Retry);
        LevelButton("GameOverQuit", lose.buttons.transform, lose.Quit);
        ui.gameLoseView = lose;

        var dialog = LevelView<DialogPanelController>("DialogPanel", root);
        dialog.iconCharacter = Add<Image>("IconCharacter", dialog.transform);
        dialog.dialogImage = Add<Image>("DialogImage", dialog.transform);
        dialog.textSpeech = Add<Text>("TextSpeech", dialog.transform);
        // Only the skip button is kept on the dialog; the backdrop is a plain child object.
        dialog.buttonSkip = LevelButton("DialogSkip", dialog.transform, dialog.Skip);
        dialog.backdrop = new GameObject("Backdrop");
        dialog.backdrop.transform.SetParent(dialog.transform, false);
        ui.dialogPanelController = dialog;

        var tutorial = LevelView<TutorialPanelController>("TutorialPanel", root);
        tutorial.imageTutorial = Add<Image>("ImageTutorial", tutorial.transform);
        LevelButton("TutorialClose", tutorial.transform, tutorial.Close);
        ui.tutorialPanelController = tutorial;
        // GetComponentInChildren finds the pad only because it and the HUD are active; with the
        // HUD inactive it would return null.
        BuildLevelMenus(ui, hud.GetComponentInChildren<VirtualPadController>());
    }

    static GameObject BuildPlayerStatsPanel()
    {
        var panel = Add<PlayerStatsPanelController>("PlayerStatsPanel");
        panel.button = panel.gameObject.AddComponent<Button>();
        panel.iconPlayer = Add<Image>("IconPlayer", panel.transform);
        // The meter's slot container is its own transform, so slots are added under the HpMeter
        // object.
        panel.hpMeter = Add<ValueMeter>("HpMeter", panel.transform);
        panel.hpMeter.slotContainer = panel.hpMeter.transform;
        var slot = Add<ValueMeterSlot>("HpSlot", panel.transform);
        slot.image = slot.gameObject.AddComponent<Image>();
        // The HP slot is built under the panel and then detached with SetParent(null). This makes
        // it a root object that serves only as the meter's slot template, not as a slot of this
        // panel.
        slot.transform.SetParent(null);
        panel.hpMeter.slotPrefab = slot;
        panel.sliderEnergy = Add<EnergySlider>("EnergySlider", panel.transform);
        panel.sliderEnergy.slider = Add<Slider>("Slider", panel.sliderEnergy.transform);
        panel.sliderEnergy.energyInsufficientIndicator = Add<Image>("Insufficient", panel.sliderEnergy.transform);
        return panel.gameObject;
    }

    static void BuildVirtualPad(Transform parent, Canvas canvas)
    {
        var pad = Add<VirtualPadController>("VirtualPad", parent);
        pad.content = new GameObject("Content");
        pad.content.transform.SetParent(pad.transform, false);

        // LevelRect gives the joystick a RectTransform from creation, as a canvas element needs.
        var joystick = LevelRect<VirtualJoystick>("Joystick", pad.content.transform);
        joystick.canvas = canvas;
        joystick.origin = new GameObject("Origin").transform;
        joystick.origin.SetParent(joystick.transform, false);
        joystick.thumb = new GameObject("Thumb").transform;
        joystick.thumb.SetParent(joystick.transform, false);
        // The adapter sits on the joystick's object and is what the pad stores as its movement
        // input.
        var adapter = joystick.gameObject.AddComponent<VirtualJoystickAdapter>();
        adapter.virtualJoystick = joystick;
        pad.movementJoystickAdapter = adapter;

        // The player's own action panel, which the pad swaps for a disguise's (ScenesDisguise.cs).
        pad.actionPanelController = Add<VirtualPadActionPanelController_PlayerStandard>("ActionPanel", pad.content.transform);
        // The panel container is the pad's content object, the same parent the standard action
        // panel was created under.
        pad.actionPanelContainer = pad.content.transform;
        pad.virtualPadDataset = DisguiseActionPanels();
        AddActionButton(pad.actionPanelController.transform);
        // Both menu buttons are bare objects here; BuildLevelMenus later adds their Button
        // components and the listeners that open the menus.
        pad.gadgetMenuButton = new GameObject("GadgetMenuButton");
        pad.gadgetMenuButton.transform.SetParent(pad.content.transform, false);
        pad.itemMenuButton = new GameObject("ItemMenuButton");
        pad.itemMenuButton.transform.SetParent(pad.content.transform, false);
    }

    /// <summary>Ali with his yoyo: the prefab that PlayerInfoManager loads from Players/Prefabs/PlayerAli.</summary>
    static GameObject BuildPlayerAli()
    {
        var weapon = new GameObject("Yoyo").AddComponent<YoyoWeapon>();
        // A single entry in statsList, holding the yoyo ball prefab; the weapon object is then
        // handed to BuildModePlayer with Ali's id and animator controller type.
        weapon.statsList = new[] { new YoyoWeaponLevelStats { yoyoBallPrefab = BuildYoyoBall() } };
        weapon.fireEffectPrefab = Engine.BuildAsset(() => new GameObject("YoyoFireEffect")).transform;
        return BuildModePlayer<PlayerAnimatorController_Ali>(CharacterId.Ali, weapon).gameObject;
    }

    static YoyoBall BuildYoyoBall()
    {
        // Built once as an asset: a trigger sphere with a life of 1f, returned as its YoyoBall
        // component.
        return Engine.BuildAsset(() =>
        {
            var ball = new GameObject("YoyoBall").AddComponent<YoyoBall>();
            ball.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            ball.life = 1f;
            return ball.gameObject;
        }).GetComponent<YoyoBall>();
    }

    /// <summary>A code soldier with a baton, standing at <paramref name="position"/> and facing the player's start; the yoyo hook can hook him.</summary>
    public static EnemyCodeSoldier_Baton BuildCodeSoldier(string name, Vector3 position)
    {
        var soldier = BuildEnemyBody<EnemyCodeSoldier_Baton>(name, EnemyId.CodeSoldier_Baton, position);
        GameObject go = soldier.gameObject;
        soldier.pathfinderMover = AddPathMover(go);

        // The soldier is marked hookable and disguisable under its own entity id, and gets a
        // StatusEffects child object.
        soldier.isHookable = true;
        Disguisable(soldier, DisguisableEntityId.EnemyCodeSoldier_Baton);
        Add<StatusEffectController>("StatusEffects", go.transform);

        var animation = go.AddComponent<AnimatorController_CodeSoldier_Baton>();
        animation.entity = soldier;
        animation.ownerEntityTransform = go.transform;
        soldier.animationController = animation;

        // The model: its animator, and the baton's hitbox that the attack clips switch on during a swing.
        var model = new GameObject("Model").AddComponent<CodeSoldierModel_Baton>();
        model.transform.SetParent(go.transform, false);
        model.animator = model.gameObject.AddComponent<Animator>();
        model.hitboxBinder = model.gameObject.AddComponent<EntityHitboxBinder>();
        var hitboxGroup = new GameObject("BatonHitBoxes");
        hitboxGroup.transform.SetParent(model.transform, false);
        var hitbox = new GameObject("BatonHitBox").AddComponent<HitBox>();
        hitbox.transform.SetParent(hitboxGroup.transform, false);
        // The hitbox is a trigger box 1 up and 1 forward of the model's origin.
        hitbox.transform.localPosition = new Vector3(0f, 1f, 1f);
        hitbox.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        model.hitboxBinder.hitBoxes = new[] { hitbox };
        model.hitboxBinder.hitBoxGroups = new[] { hitboxGroup.transform };
        // Deactivated at build time while the hitbox itself stays active, so the group's state
        // alone decides whether the baton can hit; the binder holds both the box and its group.
        hitboxGroup.SetActive(false);

        // One model binder serves both the soldier and the baton, so both act through the same
        // model.
        var binder = AddModelBinder(soldier, animation, model);
        soldier.modelBinder = binder;

        var baton = new GameObject("Baton").AddComponent<Weapon_CodeSoldierBaton>();
        baton.transform.SetParent(go.transform, false);
        baton.modelBinder = binder;
        baton.animatorController = animation;
        baton.ownerEntity = soldier;
        baton.autoLockOn = false;
        soldier.weapon = baton;
        return soldier;
    }

    public static CronBlock BuildCronBlock(string name, Vector3 position, int value)
    {
        // A trigger sphere lets the player pass through the block, and autoDestroy is false. The
        // visibility relay and rotator sit on the block's own object, and the effects are a child
        // object at the block's origin.
        var cron = Add<CronBlock>(name);
        cron.transform.position = position;
        cron.value = value;
        cron.autoDestroy = false;
        cron.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        cron.rendererVisibilityEventRelay = cron.gameObject.AddComponent<VisibilityEventRelay>();
        cron.rotator = cron.gameObject.AddComponent<AutoRotate>();
        cron.effects = new GameObject("Effects");
        cron.effects.transform.SetParent(cron.transform, false);
        return cron;
    }

    static GameObject BuildLevelListItem()
    {
        var item = Add<LevelListItem>("LevelListItem");
        item.textLevel = Add<Text>("TextLevel", item.transform);
        item.selectionIndicator = new GameObject("Selection");
        item.lockIndicator = new GameObject("Lock");
        item.iconDownload = new GameObject("IconDownload");
        // The three indicators are parented with their local values kept. Only the selection
        // indicator starts hidden, so the lock and download icons stay visible until the item
        // changes them.
        foreach (GameObject part in new[] { item.selectionIndicator, item.lockIndicator, item.iconDownload }) part.transform.SetParent(item.transform, false);
        item.selectionIndicator.SetActive(false);
        item.stars = new[] { Add<Image>("Star1", item.transform), Add<Image>("Star2", item.transform), Add<Image>("Star3", item.transform) };
        // Each star sprite wraps a new 1 × 1 texture and is named so the filled and empty sprites
        // can be told apart.
        item.starSprite_Filled = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        item.starSprite_Filled.name = "StarFilled";
        item.starSprite_Empty = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        item.starSprite_Empty.name = "StarEmpty";
        return item.gameObject;
    }

    /// <summary>A closed view: its object stays inactive until the view is shown.</summary>
    static T LevelView<T>(string name, Transform parent) where T : UIViewController
    {
        // Deactivated after the component is added, so the caller can still fill its fields, and
        // the view appears only when shown.
        T view = Add<T>(name, parent);
        view.gameObject.SetActive(false);
        return view;
    }

    /// <summary>A UI object laid out by a RectTransform.</summary>
    static T LevelRect<T>(string name, Transform parent) where T : Component
    {
        // The RectTransform is passed to the GameObject constructor, so the object never has a
        // plain Transform. The parent may be null, as BuildGadgetMenuItem passes, which leaves the
        // object at the root.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static Button LevelButton(string name, Transform parent, UnityAction onClick)
    {
        // Returned so that callers can keep the button when a controller field needs it.
        var button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A player's tap on <paramref name="button"/>: ignored when the button is hidden or not interactable.</summary>
    public static void Tap(Button button)
    {
        // Button.OnPointerClick acts only on a left-button event and presses only when the button
        // is active and interactable, which is where the ignore rule comes from.
        button.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
    }

    /// <summary>Taps the button named <paramref name="name"/> in the current scene.</summary>
    public static void Tap(string name)
    {
        // GameObject.Find only sees active objects, so a button inside a closed view can't be
        // tapped by name until its view is shown; a name with no match throws, naming the current
        // scene.
        GameObject go = GameObject.Find(name);
        if (go == null) throw new InvalidOperationException("No button '" + name + "' in scene " + current);
        Tap(go.GetComponent<Button>());
    }
}
