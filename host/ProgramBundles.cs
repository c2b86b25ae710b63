using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level bundles: a level whose bundle is not loaded (world 3's) does not load. Through the game's level loader,
/// world 1's levels load from the bundle shipped with the game, played on to the last one, whose "next level" is world
/// 2's first: its bundle is not here, so the loader prompts its download (Yes), the bundle comes from the server
/// stand-in into the cache and the level loads. A second start on the same folder loads both worlds' levels from the
/// cache, without a download.
/// </summary>
public static partial class Program
{
    static partial void RunBundleJobs(bool firstStart)
    {
        if (Scenes.current != "LevelSelection") return;
        int downloadsBefore = BundleDownloads();
        Console.WriteLine("Bundles: loaded " + string.Join(", ", Enumerable.Range(1, 3).Select(w => "world " + w + " " + GameBundleManager.IsSceneBundleLoaded(LevelInfoManager.GetLevelSceneName(LevelInfoManager.GetWorldLevelInfo(w).startLevel)))));
        WorldLevelInfo world1 = LevelInfoManager.GetWorldLevelInfo(1), world2 = LevelInfoManager.GetWorldLevelInfo(2);
        // A scene that a bundle holds loads only while its bundle is loaded: world 3's first level is refused.
        string world3 = LevelInfoManager.GetLevelSceneName(LevelInfoManager.GetWorldLevelInfo(3).startLevel);
        SceneManager.LoadScene(world3);
        Engine.Step();
        Console.WriteLine("Bundles: " + world3 + " loaded without its bundle: " + (Scenes.current == world3 ? "yes" : "no, still in " + Scenes.current));
        if (!firstStart)
        {
            if (!GameDataManager.gameData.IsLevelCompleted(world2.startLevel)) return;
            OpenWorld(2);
            Console.WriteLine("Restart: level " + world2.startLevel + " " + (ChooseLevel(world2.startLevel) ? "loaded" : "not loaded, in " + Scenes.current)
                + "; bundle files downloaded at this start: " + (BundleDownloads() - downloadsBefore));
            return;
        }

        // World 1 from its first level not won to its last, each next level through the game's loader (printed in short).
        int level = world1.startLevel;
        while (GameDataManager.gameData.IsLevelCompleted(level)) level++;
        Scenes.Press("World1");
        Engine.Run(0.5f);
        TextWriter output = Console.Out;
        Console.SetOut(TextWriter.Null);
        bool played = ChooseLevel(level);
        for (int l = level; played && l < world1.lastLevel; l++)
        {
            PlayToGoal(2);
            ShowResult();
            Scenes.Tap("ResultContinue");
            played = Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(l + 1));
        }
        Console.SetOut(output);
        Console.WriteLine("World 1: levels " + level + "-" + LevelInfoManager.GetCurrentLevel() + " won, each next level through the game's loader; cron " + (int)GameDataManager.gameData.currency);
        if (!played) return;
        PlayWorldEnding();
        if (!Scenes.RunUntil("LevelSelection")) return;

        // World 2 from level selection: its bundle is not here, so the loader asks to download it (Yes).
        int next = world2.startLevel;
        OpenWorld(2);
        PrintLevelList();
        LevelSceneLoadInfo load = GameBundleManager.GetLevelSceneLoadInfo(next, LevelSceneType.StoryMission);
        Console.WriteLine("World 2: level " + next + " " + load.state + ", in build " + LevelInfoManager.IsLevelEnabledInBuild(next) + ", bundle " + load.downloadedBundleInfo.name
            + " on the server, list shows a download " + LevelItem(next).shouldDownload);
        Scenes.Tap(LevelItem(next));
        Engine.Run(0.5f);
        AssetBundleDownloadPanelController panel = AssetBundleDownloadPanelController.instance;
        if (!Scenes.AnswerDownloadPanel(MessageBoxResult.Yes)) return;
        Scenes.StepUntilOnline(() => panel.currentState != AssetBundleDownloadPanelController.State.Downloading);
        Console.WriteLine("World 2: download " + panel.currentState + ", progress " + panel.downloadProgressMeter.textProgress.text + ", kept in the cache " + load.downloadedBundleInfo.isCached
            + ", list shows a download " + LevelItem(next).shouldDownload);
        Scenes.AnswerDownloadPanel(MessageBoxResult.Yes);
        Engine.Run(0.5f);
        if (GameObject.Find("StartLevel") != null) Scenes.Press("StartLevel");
        if (!Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(next))) return;
        PlayToGoal(2);
        ShowResult();

        // The result's next level: loaded through the loader from the downloaded bundle, without a prompt.
        Scenes.Tap("ResultContinue");
        Console.WriteLine("World 2: next level " + (Scenes.RunUntil(LevelInfoManager.GetLevelSceneName(next + 1)) ? (next + 1) + " loaded" : "not loaded, in " + Scenes.current)
            + ", bundle files downloaded " + (BundleDownloads() - downloadsBefore));
        if (Scenes.current != LevelInfoManager.GetLevelSceneName(next + 1)) return;
        PlayToGoal(2);
        ShowResult();
        Scenes.Tap("ResultQuit");
        Scenes.RunUntil("LevelSelection");
    }

    /// <summary>Back from the world shown to the mode picker, then world <paramref name="world"/>'s levels.</summary>
    static void OpenWorld(int world)
    {
        Scenes.Press("Back");
        Engine.Run(0.5f);
        Scenes.Press("World" + world);
        Engine.Run(0.5f);
    }

    /// <summary>How many bundle files the server stand-in has served so far.</summary>
    static int BundleDownloads()
    {
        return server.Requests.Count(r => r.StartsWith("/cache/bundle/"));
    }
}
