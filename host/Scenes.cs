using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scene table: the scenes are not shipped, so each builder creates a scene's objects from the game's
/// real classes, with the values the scene would give them.
/// </summary>
public static class Scenes
{
    public static readonly List<string> entered = new List<string>();

    /// <summary>Resets the engine, points the save folder at <paramref name="dataPath"/> and registers every scene.</summary>
    public static void Setup(string dataPath)
    {
        Engine.Reset();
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
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        entered.Add(scene.name);
        Console.WriteLine("Scene: " + scene.name);
    }

    public static string current { get { return SceneManager.GetActiveScene().name; } }

    static T Add<T>(string name, Transform parent = null) where T : Component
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

    static void BuildLevelSelection()
    {
        Add<LevelSelectionPanelController>("LevelSelectionPanel");
    }

    /// <summary>Presses the button named <paramref name="name"/> in the current scene, as a player's tap does.</summary>
    public static void Press(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new InvalidOperationException("No button '" + name + "' in scene " + current);
        go.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>Steps frames until <paramref name="scene"/> is the active scene, answering each open message box with
    /// <paramref name="answer"/>; false when it is not reached within <paramref name="seconds"/>.</summary>
    public static bool RunUntil(string scene, float seconds = 30f, MessageBoxResult answer = MessageBoxResult.No)
    {
        for (float t = 0f; t < seconds; t += 1f / 30f)
        {
            if (current == scene && !GameSceneManager.IsTransitioning()) return true;
            if (MessageBox.current != null)
            {
                Console.WriteLine("Message: " + MessageBox.current.message + " -> " + answer);
                MessageBox.current.Answer(answer);
            }
            Engine.Step(1f / 30f);
            System.Threading.Thread.Sleep(0);
        }
        return current == scene;
    }
}
