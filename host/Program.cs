using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Starts the game on the engine stand-in: Preloading, Splash, (LanguageSelection,) Title, then the next scene.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int i = Array.IndexOf(args, "--data");
        string data = i >= 0 && i + 1 < args.Length ? args[i + 1] : Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        Scenes.Setup(Path.GetFullPath(data));
        SceneManager.LoadScene("Preloading");

        if (!Scenes.RunUntil("Splash")) return Fail();
        // The splash goes on to the language selection on the first start, to the title after that.
        Scenes.RunUntil("Title", 30f);
        if (Scenes.current == "LanguageSelection")
        {
            Scenes.Press("English");
            if (!Scenes.RunUntil("Title")) return Fail();
        }
        if (Scenes.current != "Title") return Fail();
        Scenes.Press("StartButton");
        Engine.Run(1f);
        Scenes.RunUntil(GameDataCloudSyncManager.enableCloudSync ? "CloudSync" : "LevelSelection");
        Console.WriteLine("Save file: " + Path.Combine(Application.persistentDataPath, "GameData.dat") + (GameDataManager.IsGameDataFileExisted() ? "" : " (missing)"));
        Engine.Quit();
        return 0;
    }

    static int Fail()
    {
        Console.WriteLine("Stopped in scene " + Scenes.current);
        return 1;
    }
}
