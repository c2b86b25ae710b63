using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

/// <summary>The game modes offered from level selection: the friends' ranking, ranked missions, the arena and the
/// special event missions, each played from the mode picker to its result and back.</summary>
public static partial class Program
{
    static partial void RunModeJobs()
    {
        RunRankingJob();
        RunRankedMissionJob();
    }

    /// <summary>The Graph answers of the stand-in sign-in: the player and two friends, the player's entry holding
    /// the score the game posts.</summary>
    public static void FillFriendScores(int playerScore)
    {
        string me = "{\"id\":\"" + FB.UserId + "\",\"name\":\"Player\"}";
        FB.GraphResults["/me?fields=id,name"] = me;
        FB.GraphResults["/me/scores"] = "{\"success\":true}";
        string friends = "{\"data\":[{\"score\":1200,\"user\":{\"id\":\"100000000000002\",\"name\":\"Aisyah\"}},"
            + "{\"score\":" + playerScore + ",\"user\":" + me + "},"
            + "{\"score\":400,\"user\":{\"id\":\"100000000000003\",\"name\":\"Daniel\"}}]}";
        FB.GraphResults["/app/scores?fields=score,user"] = friends;
        FB.GraphResults["/app/scores?fields=score,user&arena=HexZone"] = friends;
    }

    static void RunRankingJob()
    {
        FillFriendScores(GameDataManager.gameData.GetCompletedGameLevelScoreTotal());
        Scenes.Press("RankingButton");
        if (!Scenes.RunUntil("Ranking")) return;
        Engine.Run(0.5f);
        Scenes.Press("FacebookLoginButton");
        Engine.Run(2f);
        var panel = UnityEngine.Object.FindObjectOfType<RankingPanelController>();
        var posted = FB.GraphCalls.LastOrDefault(c => c.Method == HttpMethod.POST);
        Console.WriteLine("Ranking: posted score " + (posted != null ? posted.FormData["score"] : "none") + ", friends listed "
            + panel.rankingItemListController.listItems.Count + ", player "
            + (panel.currentUserScoreInfo != null ? "No. " + panel.currentUserScoreInfo.rank : "not listed"));
        Scenes.Press("RankingBackButton");
        Scenes.RunUntil("LevelSelection");
    }

    static void RunRankedMissionJob()
    {
        Scenes.Press("RankedMissionModeButton");
        Engine.Run(0.5f);
        var items = UnityEngine.Object.FindObjectsOfType<RankedMissionListItem>().OrderBy(i => i.level).ToArray();
        Console.WriteLine("Ranked missions: " + GameObject.Find("RankLabel").GetComponent<UnityEngine.UI.Text>().text + ", "
            + string.Join(", ", items.Select(i => i.level + ":" + i.currentState)));
        items[0].onClick.Invoke();
        Scenes.Press("RankedMissionGoButton");
        Scenes.RunUntil("Rank_1_Mission_1");
        Console.WriteLine("Scene now " + Scenes.current);
    }
}
