using Facebook.Unity.Settings;

/// <summary>
/// The developers' achievements panel, in no game scene: a developer adds it to a scene with the app access token, and
/// the achievement pages it registers are on the developer's web host (here the server stand-in).
/// </summary>
public static partial class Scenes
{
    public static FacebookAchievementsAPIPanel AddFacebookAchievementsAPIPanel()
    {
        var panel = Add<FacebookAchievementsAPIPanel>("FacebookAchievementsAPIPanel");
        panel.accessToken = FacebookSettings.AppId + "|stand-in-app-secret";
        return panel;
    }

    /// <summary>One page per achievement of the game's list, its og:title the achievement's name (what the Graph reads).</summary>
    public static void ServeAchievementPages(GameServer server)
    {
        AchievementManager.LoadAchievementDataList();
        foreach (AchievementData data in AchievementManager.achievementDataList)
            server.Put("/achievements/achievement_" + data.id + ".html", "<html><head><meta property=\"og:type\" content=\"game.achievement\"/>"
                + "<meta property=\"og:title\" content=\"" + System.Net.WebUtility.HtmlEncode(data.name) + "\"/><meta property=\"game:points\" content=\"" + data.points + "\"/></head></html>");
    }
}
