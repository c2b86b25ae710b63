using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helpers: a fresh engine and save folder, with the host's scene table.</summary>
public static class TestGame
{
    /// <summary>Resets the engine, registers the host's scenes with a new empty data folder and creates a new save.</summary>
    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Scenes.Setup(dir);
        GameDataManager.Reset();
        LocalizationManager.ChangeLanguage(null); // read again from the new, empty settings: English
        return dir;
    }

    /// <summary>Loads <paramref name="scene"/> and steps frames until it is active; a scene that a bundle holds after the game's
    /// bundle manager has loaded the bundles shipped with the game, as at launch.</summary>
    public static void Load(string scene)
    {
        Scenes.DismissDailyReward();
        if (!Application.CanStreamedLevelBeLoaded(scene))
        {
            Engine.Build(() => Scenes.Add<GameBundleManager>("GameBundleManager"));
            Engine.Step();
            Assert.True(Scenes.StepUntilOnline(() => !GameBundleManager.instance.isInitializing));
        }
        SceneManager.LoadScene(scene);
        Assert.True(Scenes.RunUntil(scene, 10f), "scene " + scene + " not reached");
    }

    /// <summary>A new process (before and after a test that plays on from level selection or buys a pass) starts without the
    /// game mode that level selection kept open, and connects anew to the billing service, whose store then holds no pass
    /// bought (both are statics of the game).</summary>
    public static void NewProcess()
    {
        typeof(GameModesPanelController).GetField("selectedGameModeData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(IAPManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>In level selection, world 2's <paramref name="level"/> tapped and its pass bought (the billing stand-in's test
    /// call pays it); the loader then offers the level's download.</summary>
    public static void BuyWorld2PassAt(int level)
    {
        Scenes.Press("World2");
        Engine.Run(0.5f);
        Scenes.Tap(UnityEngine.Object.FindObjectsOfType<LevelListItem>().First(i => i.level == level));
        MessageBox.current.Answer(MessageBoxResult.OK);
        Engine.Run(0.5f);
        StandardPurchasingModule.SetNextPurchasePaidForTest(true);
        Scenes.Tap("ButtonPurchase");
        MessageBox.current.Answer(MessageBoxResult.OK);
        Engine.Run(0.5f);
    }

    /// <summary>A new game, started with <paramref name="server"/> serving the bundles, whose levels before world 2's
    /// <paramref name="level"/> are won: the level tapped in world 2's list, its pass bought (the billing stand-in's test call
    /// pays it), world 2's bundle downloaded and the level loaded.</summary>
    public static void PlayPaidWorld2Level(GameServer server, int level)
    {
        NewProcess();
        string dir = Fresh();
        Scenes.ServeOnlineContent(server, Application.version);
        Scenes.ServeBundle(server);
        Assert.True(Program.Start(dir));
        for (int l = 1; l < level; l++) GameDataManager.gameData.SetLevelRecord(l, 3, 100);
        BuyWorld2PassAt(level);
        Scenes.Press("ButtonAcceptDownload");
        Assert.True(Scenes.StepUntilOnline(() => AssetBundleDownloadPanelController.instance.currentState == AssetBundleDownloadPanelController.State.DownloadCompleted));
        Scenes.Press("ButtonCompleteDownload");
        Assert.True(Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(level)));
    }
}
