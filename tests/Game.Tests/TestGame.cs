using System;
using System.IO;
using UnityEngine;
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
}
