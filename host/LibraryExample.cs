using System;
using System.Collections.Generic;
using ComScore;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The README's example: the 001_ComScore library called as the game calls it.</summary>
public static class LibraryExample
{
    public static void Run()
    {
        // ComScore: add the publisher and start (as ComScoreStartupBehaviour does), set a label, stream a play and its end.
        ComScoreNative.Register();
        Analytics.Configuration.AddClient(new PublisherConfigurationBuilder().PublisherId("1000001").PublisherSecret("secret").Build());
        Analytics.Start();
        Analytics.Configuration.SetPersistentLabel("screen", "Title");
        var streaming = new StreamingAnalytics();
        streaming.NotifyPlay(0);
        streaming.NotifyEnd(5000);
        Console.WriteLine("ComScore: screen=" + Analytics.Configuration.GetPersistentLabel("screen") + ", streaming events: " + ComScoreNative.Streaming.Instances[0].Events.Count);

        // Data saving: a list to an XML file in the data folder and back.
        string path = PathHelper.Combine(Application.persistentDataPath, "scores.xml");
        DataSerializer.SerializeXmlToFile(new List<int> { 3, 1, 4 }, path);
        Console.WriteLine("DataSerializer: " + string.Join(",", DataSerializer.DeserializeXmlFromFile<List<int>>(path)));

        // Scenes: Menu (which holds the GameSceneManager), then Shop, then back.
        SceneManager.Register("Menu", () => new GameObject("GameSceneManager").AddComponent<GameSceneManager>());
        SceneManager.Register("Shop", () => { });
        GameSceneManager.GoToScene("Menu");
        Engine.Step();
        GameSceneManager.GoToScene("Shop");
        Engine.Step();
        GameSceneManager.GoToPreviousScene();
        Engine.Step();
        Console.WriteLine("GameSceneManager: back in " + SceneManager.GetActiveScene().name);
    }
}
