/// <summary>What the server stand-in is given for the friends' rankings: the earlier scores of the player's two friends,
/// on the leaderboard and in the Hex Zone arena.</summary>
public static partial class Scenes
{
    public static void ServeFriendScores(GameServer server)
    {
        server.PutScores("[{\"user_id\":\"100000000000002\",\"user_name\":\"Aisyah\",\"score\":52000},"
            + "{\"user_id\":\"100000000000003\",\"user_name\":\"Daniel\",\"score\":21000},"
            + "{\"user_id\":\"100000000000002\",\"user_name\":\"Aisyah\",\"character_id\":\"Alicia\",\"arena_id\":\"HexZone\",\"player_level\":4,\"score\":7400},"
            + "{\"user_id\":\"100000000000003\",\"user_name\":\"Daniel\",\"character_id\":\"Bakar\",\"arena_id\":\"HexZone\",\"player_level\":2,\"score\":3100}]");
    }
}
