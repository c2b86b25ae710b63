using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scene table: the scenes are not shipped, so each builder creates a scene's objects from the game's
/// real classes, with the values the scene would give them.
/// </summary>
public static partial class Scenes
{
    public static readonly List<string> entered = new List<string>();

    /// <summary>Resets the engine, points the save folder at <paramref name="dataPath"/> and registers every scene.</summary>
    public static void Setup(string dataPath)
    {
        // The views still open are closed first, as a player leaves them, so none stays subscribed to the game's static events.
        foreach (ViewController view in UnityEngine.Object.FindObjectsOfType<ViewController>())
            if (view.viewState != ViewState.Closed) view.CloseImmediately();
        Engine.Reset();
        UnityEngine.Random.InitState(1); // every start rolls the same: the defenders of Merdeka 2018 don't clear the horde before the flag falls
        Application.persistentDataPath = dataPath;
        entered.Clear();
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;

        SceneManager.Register("Preloading", BuildPreloading);
        SceneManager.Register("Splash", BuildSplash);
        SceneManager.Register("LanguageSelection", BuildLanguageSelection);
        SceneManager.Register("Title", BuildTitle);
        SceneManager.Register("CloudSync", BuildCloudSync);
        SceneManager.Register("LevelSelection", BuildLevelSelection);
        RegisterLevelScenes();
        RegisterStoreScenes();
        RegisterProgressScenes();
        RegisterModeScenes();
        RegisterOnlineScenes();
        RegisterStartEvents();
        RegisterGadgetPrefabs();
        RegisterPlayerPrefabs();
        RegisterBundledScenes();
        RegisterScreens();
    }

    // Each job's scenes and prefabs are registered in its own file (ScenesLevel.cs, ScenesStore.cs, ...).
    static partial void RegisterLevelScenes();
    static partial void RegisterStoreScenes();
    static partial void RegisterProgressScenes();
    static partial void RegisterModeScenes();
    static partial void RegisterOnlineScenes();
    static partial void RegisterStartEvents();

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        entered.Add(scene.name);
        Console.WriteLine("Scene: " + scene.name);
    }

    public static string current { get { return SceneManager.GetActiveScene().name; } }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static void BuildPreloading()
    {
        Add<GameSceneManager>("GameSceneManager");
        Add<GameDataManager>("GameDataManager");
        Add<GameBundleManager>("GameBundleManager");
        var panel = Add<PreloadingPanelController>("PreloadingPanel");
        panel.promptConnectionRetryMessage = "Unable to connect to the server. Retry?";
        panel.promptGameUpdateMessage = "A new version of the game is available. Update now?";
        panel.promptDownloadUpdateMessageFormat = "New content is available ({0}). Download now?";
        // The launch-time services, the bundle download panel (ScenesOnline.cs), the level loader (ScenesBundles.cs) and the
        // IAP manager (ScenesStore.cs); they outlive scene loads, so every scene reaches them.
        AddLaunchServices();
        AddAssetBundleDownloadPanel();
        AddLevelSceneLoader();
        AddIAPManager();
    }

    static void BuildSplash()
    {
        var panel = Add<SplashImageSequencePanelController>("SplashPanel");
        panel.images = new[] { Add<Image>("Logo", panel.transform) };
        Add<SplashSubsequentSceneController>("SplashSubsequentScene").panelController = panel;
    }

    static void BuildLanguageSelection()
    {
        var panel = Add<LanguageSelectionPanelController>("LanguageSelectionPanel");
        foreach (string language in new[] { "English", "Malay" })
        {
            var selector = Add<LanguageSelector>(language, panel.transform);
            selector.language = language;
            selector.gameObject.AddComponent<Button>().onClick.AddListener(() => panel.SelectLangauge(selector));
        }
    }

    static void BuildTitle()
    {
        var panel = Add<TitlePanelController>("TitlePanel");
        Add<Button>("StartButton", panel.transform).onClick.AddListener(panel.StartGame);
    }

    static void BuildCloudSync()
    {
        var panel = Add<CloudSyncPanelController>("CloudSyncPanel");
        panel.loadingViewController = Add<LoadingViewController>("LoadingView", panel.transform);
    }

    /// <summary>
    /// Level selection's story mode (the mode picker is added by the modes' builder): a story button per world of
    /// WorldLevelData, the world's level list (LevelListController and its LevelListItem prefab), the level info
    /// panel, the bundle download panel, the settings button with the panel it opens, and the scene's music. The story view
    /// is left active, closed, so the mode picker finds it.
    /// </summary>
    static void BuildLevelSelection()
    {
        var panel = Add<LevelSelectionPanelController>("LevelSelectionPanel");
        panel.gameMode = GameMode.StoryMode;
        LevelButton("Back", panel.transform, panel.Back);

        var list = Add<LevelListController>("LevelList", panel.transform);
        var scroller = LevelRect<ScrollRect>("Pages", list.transform);
        scroller.content = Add<RectTransform>("Content", scroller.transform);
        list.scroller = scroller.gameObject.AddComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>();
        list.listItemPageContainer = scroller.content;
        list.listItemPagePrefab = Engine.BuildAsset(() => new GameObject("Page", typeof(RectTransform))).transform;
        list.pageBulletContainer = new GameObject("PageBullets").transform;
        list.pageBulletContainer.SetParent(list.transform, false);
        list.pageBulletPrefab = Engine.BuildAsset(() => new GameObject("PageBullet", typeof(Image))).transform;
        list.listItemPrefab = Engine.BuildAsset(BuildLevelListItem).GetComponent<LevelListItem>();
        panel.levelListController = list;

        var info = LevelView<LevelInfoPanelController>("LevelInfoPanel", null);
        info.textLevel = Add<Text>("TextLevel", info.transform);
        info.briefingPanelScroller = LevelRect<ScrollRect>("Briefing", info.transform);
        info.textBriefing = Add<Text>("TextBriefing", info.briefingPanelScroller.transform);
        LevelButton("StartLevel", info.transform, info.StartLevel);
        LevelButton("CloseLevelInfo", info.transform, info.Close);
        panel.levelInfoPanelController = info;
        AddAssetBundleDownloadPanel();

        for (int world = 1; LevelInfoManager.GetWorldLevelInfo(world) != null; world++)
        {
            var data = ScriptableObject.CreateInstance<GameModeData_StoryMode>();
            data.gameMode = GameMode.StoryMode;
            data.world = world;
            data.themeId = new[] { GameModeThemeId.Default, GameModeThemeId.Fire, GameModeThemeId.Grey }[(world - 1) % 3];
            data.targetLevelToUnlock = world == 1 ? -1 : LevelInfoManager.GetWorldLevelInfo(world - 1).lastLevel;
            if (world > 1) data.lockMessage = "Complete " + LevelInfoManager.GetWorldLevelInfo(world - 1).worldName + " to unlock.";
            var button = Add<GameModeButton>("World" + world);
            button.gameModeData = data;
            button.labelLock = new GameObject("LabelLock");
            button.labelLock.transform.SetParent(button.transform, false);
            button.onClick.AddListener(button.OnClick);
        }
        Add<Button>("ButtonStore").gameObject.AddComponent<GoToSceneOnClick>().sceneName = ProjectConstants.Scenes.STORE;
        LevelButton("ButtonSettings", null, AddSettingsPanel().Show);
        Add<BackgroundMusicController>("BackgroundMusic").musicClip = AudioClip.Create("LevelSelectionMusic", 44100 * 60, 2, 44100, false);
    }

    /// <summary>The daily reward popup covers level selection: a player dismisses it before leaving.</summary>
    public static void DismissDailyReward()
    {
        var daily = UnityEngine.Object.FindObjectOfType<DailyRewardPanelController>();
        if (daily != null && daily.viewState != ViewState.Closed) daily.CloseImmediately();
    }

    /// <summary>Presses the button named <paramref name="name"/> in the current scene, as a player's tap does.</summary>
    public static void Press(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new InvalidOperationException("No button '" + name + "' in scene " + current);
        go.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>Steps frames until <paramref name="scene"/> is the active scene, answering each open message box and bundle
    /// download prompt with <paramref name="answer"/>; false when it is not reached within <paramref name="seconds"/>.</summary>
    public static bool RunUntil(string scene, float seconds = 30f, MessageBoxResult answer = MessageBoxResult.No)
    {
        if (current != scene) DismissDailyReward();
        for (float t = 0f; t < seconds; t += 1f / 30f)
        {
            if (current == scene && !GameSceneManager.IsTransitioning()) return true;
            if (MessageBox.current != null)
            {
                Console.WriteLine("Message: " + MessageBox.current.message + " -> " + answer);
                MessageBox.current.Answer(answer);
            }
            else AnswerDownloadPanel(answer);
            Engine.Step(1f / 30f);
            System.Threading.Thread.Sleep(0);
        }
        return current == scene;
    }
}
