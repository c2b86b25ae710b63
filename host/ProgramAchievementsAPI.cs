using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The developers' achievements panel used once against the Graph stand-in, as in the editor: Submit, then Fetch, which
/// saves the list into the project's Core/Resources folder (here under the engine's data path).
/// </summary>
public static partial class Program
{
    static void RegisterAchievementsWithGraph()
    {
        string saved = Path.Combine(Application.dataPath, "Core/Resources/Achievement/Data/AchievementDataList.xml");
        Directory.CreateDirectory(Path.GetDirectoryName(saved));
        File.Delete(saved);
        Scenes.ServeAchievementPages(server);
        Engine.Build(() => Scenes.AddFacebookAchievementsAPIPanel());
        GUILayout.Click("Submit");
        Scenes.StepUntilOnline(() => server.GraphAchievements.Length == AchievementManager.achievementDataList.Count);
        GUILayout.Click("Fetch");
        Scenes.StepUntilOnline(() => File.Exists(saved));
        var kept = DataSerializer.DeserializeXmlFromFile<List<AchievementData>>(saved);
        Console.WriteLine("Achievements API panel: " + server.GraphAchievements.Length + " achievements registered with the Graph stand-in; saved list with the fetched ids: "
            + string.Join(", ", kept.Take(3).Select(d => d.name + " " + d.facebookId)) + ", ... (" + kept.Count(d => server.GraphAchievements.Any(a => a.id == d.facebookId)) + " of " + kept.Count + ")");
    }
}
