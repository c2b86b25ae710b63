using System.Linq;

/// <summary>What the server stand-in is given for the friends' rankings: the earlier scores of the player's two friends,
/// on the leaderboard and in the Hex Zone arena, and of ten more friends on the leaderboard.</summary>
public static partial class Scenes
{
    public static void ServeFriendScores(GameServer server)
    {
        server.PutScores("[{\"user_id\":\"100000000000002\",\"user_name\":\"Aisyah\",\"score\":52000},"
            + "{\"user_id\":\"100000000000003\",\"user_name\":\"Daniel\",\"score\":21000},"
            + "{\"user_id\":\"100000000000002\",\"user_name\":\"Aisyah\",\"character_id\":\"Alicia\",\"arena_id\":\"HexZone\",\"player_level\":4,\"score\":7400},"
            + "{\"user_id\":\"100000000000003\",\"user_name\":\"Daniel\",\"character_id\":\"Bakar\",\"arena_id\":\"HexZone\",\"player_level\":2,\"score\":3100}]");
    }

    /// <summary>Ten more friends' earlier leaderboard scores, from 61000 to 70000: a list that is longer than its view.</summary>
    public static void ServeMoreFriendScores(GameServer server)
    {
        server.PutScores("[" + string.Join(",", Enumerable.Range(1, 10).Select(i => "{\"user_id\":\"1000000000001" + i.ToString("00")
            + "\",\"user_name\":\"Friend " + i + "\",\"score\":" + (60000 + 1000 * i) + "}")) + "]");
    }
}
