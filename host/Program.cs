using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Starts the game on the engine stand-in: Preloading, Splash, (LanguageSelection,) Title, then the next scene,
/// and runs the jobs that the game offers from there.</summary>
public static partial class Program
{
    /// <summary>The game's server (the stand-in on this machine), running for the whole run as the game's server does.</summary>
    public static GameServer server;

    public static int Main(string[] args)
    {
        using (server = new GameServer()) return Run(args);
    }

    static int Run(string[] args)
    {
        if (Array.IndexOf(args, "--library-example") >= 0)
        {
            LibraryExample.Run();
            return 0;
        }
        int i = Array.IndexOf(args, "--data");
        string data = i >= 0 && i + 1 < args.Length ? args[i + 1] : Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        int l = Array.IndexOf(args, "--language");
        bool firstStart = !File.Exists(Path.Combine(data, "GameData.dat"));
        // The game's server serves the dataset of this build and the bundle files from the start.
        Scenes.ServeOnlineContent(server, Application.version);
        Scenes.ServeBundle(server);
        if (!Start(Path.GetFullPath(data), l >= 0 && l + 1 < args.Length ? args[l + 1] : "English"))
        {
            Console.WriteLine("Stopped in scene " + Scenes.current);
            return 1;
        }
        Console.WriteLine("Save file: " + Path.Combine(Application.persistentDataPath, "GameData.dat") + (GameDataManager.IsGameDataFileExisted() ? "" : " (missing)"));
        ShowStartEvent(true);

        // The jobs that the game offers from level selection, each in its own file (ProgramLevel.cs, ...).
        RunSettingsJobs();
        if (!firstStart)
        {
            // A restart shows what was kept; the other jobs play from a new save.
            RunBundleJobs(false);
            Console.WriteLine("The other jobs play from a new save: start with a new --data folder.");
            Engine.Quit();
            return 0;
        }
        RunLevelJobs();
        RunStoreJobs();
        RunLevelMenuJobs();
        RunProgressJobs();
        RunModeJobs();
        RunBundleJobs(true);
        RunOnlineJobs();
        Engine.Quit();
        return 0;
    }

    /// <summary>The start: Preloading → Splash → (LanguageSelection →) Title → StartGame → the next scene.</summary>
    public static bool Start(string dataPath, string language = "English")
    {
        Scenes.Setup(dataPath);
        SceneManager.LoadScene("Preloading");
        if (!Scenes.RunUntil("Splash")) return false;
        // The splash goes on to the language selection on the first start, to the title after that.
        Scenes.RunUntil("Title", 30f);
        if (Scenes.current == "LanguageSelection")
        {
            Scenes.Press(language);
            if (!Scenes.RunUntil("Title")) return false;
        }
        if (Scenes.current != "Title") return false;
        Scenes.Press("StartButton");
        return Scenes.RunUntil(GameDataCloudSyncManager.enableCloudSync ? "CloudSync" : "LevelSelection");
    }

    /// <summary>The save file read on its own: the game keeps playing on its data (its missions hold its records).</summary>
    static GameData SavedGame()
    {
        var saved = (GameData)DataSerializer.DeserializeBinaryData(Path.Combine(Application.persistentDataPath, "GameData.dat"));
        saved.OnLoaded();
        return saved;
    }

    static partial void RunSettingsJobs();
    static partial void RunLevelJobs();
    static partial void RunStoreJobs();
    static partial void RunProgressJobs();
    static partial void RunModeJobs();
    static partial void RunOnlineJobs();
    static partial void RunBundleJobs(bool firstStart);
}
