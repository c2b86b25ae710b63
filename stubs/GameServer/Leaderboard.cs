// Stand-in for the game server's leaderboard and arena ranking routes (GameServerAPI.PostScoreUrl, GetScoresUrl,
// PostArenaScoreUrlFormat, GetArenaScoresUrlFormat): keeps each user's best posted score per leaderboard and per arena,
// and answers a user's friends' scores together with the user's own, highest first. Its users are one circle of friends
// (each is a friend of every other); the friends' earlier scores are given to it with PutScores.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.Json;

public sealed partial class GameServer
{
    // Board ("leaderboard" or "arena/" + arena id) -> user id -> the user's best post (its fields).
    readonly Dictionary<string, Dictionary<string, Dictionary<string, object>>> boards = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();

    void HandleLeaderboards()
    {
        // Form posts: user_id, user_name and score; the scores of user_id's friends: user_id.
        Handle("/api/1.0/leaderboard/postScores", request => PostScore("leaderboard", Fields(request)));
        Handle("/api/1.0/leaderboard/getScoresFriends", request => FriendScores("leaderboard", Fields(request)));
        // Query parameters: user_id, user_name, character_id, arena_id, player_level and score; the scores: user_id and arena_id.
        Handle("/api/1.0/arena/postScores", request => { NameValueCollection f = Fields(request); return PostScore("arena/" + f["arena_id"], f); });
        Handle("/api/1.0/arena/getTopScores", request => { NameValueCollection f = Fields(request); return FriendScores("arena/" + f["arena_id"], f); });
    }

    /// <summary>Keeps earlier scores, a JSON list of posts in the routes' fields (those with an arena_id go to that arena's board).</summary>
    public void PutScores(string json)
    {
        foreach (JsonElement post in JsonDocument.Parse(json).RootElement.EnumerateArray())
        {
            var fields = new NameValueCollection();
            foreach (JsonProperty p in post.EnumerateObject())
                fields[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            PostScore(fields["arena_id"] == null ? "leaderboard" : "arena/" + fields["arena_id"], fields);
        }
    }

    /// <summary>The best score kept for userId on board ("leaderboard" or "arena/" + arena id), as JSON; null when none.</summary>
    public string KeptScore(string board, string userId)
    {
        Dictionary<string, Dictionary<string, object>> scores;
        Dictionary<string, object> kept = null;
        lock (boards) if (boards.TryGetValue(board, out scores)) scores.TryGetValue(userId, out kept);
        return kept == null ? null : JsonSerializer.Serialize(kept);
    }

    byte[] PostScore(string board, NameValueCollection fields)
    {
        int score, level;
        string userId = fields["user_id"];
        if (string.IsNullOrEmpty(userId) || !int.TryParse(fields["score"], out score)) return Answer(false, "user_id and score are needed");
        var post = new Dictionary<string, object> { { "user_id", userId }, { "user_name", fields["user_name"] ?? "" }, { "score", score } };
        if (fields["character_id"] != null) post["character_id"] = fields["character_id"];
        if (int.TryParse(fields["player_level"], out level)) post["player_level"] = level;
        lock (boards)
        {
            Dictionary<string, Dictionary<string, object>> scores;
            if (!boards.TryGetValue(board, out scores)) boards[board] = scores = new Dictionary<string, Dictionary<string, object>>();
            Dictionary<string, object> kept;
            // A lower or equal score keeps the best one.
            if (!scores.TryGetValue(userId, out kept) || score > (int)kept["score"]) scores[userId] = kept = post;
            return Answer(true, kept);
        }
    }

    byte[] FriendScores(string board, NameValueCollection fields)
    {
        if (string.IsNullOrEmpty(fields["user_id"])) return Answer(false, "user_id is needed");
        lock (boards)
        {
            Dictionary<string, Dictionary<string, object>> scores;
            boards.TryGetValue(board, out scores);
            var list = scores == null ? new List<Dictionary<string, object>>() : scores.Values.OrderByDescending(s => (int)s["score"]).ToList();
            return Answer(true, list);
        }
    }

    // The game's REST answer: {"success": ..., "data": ...}.
    static byte[] Answer(bool success, object data)
    {
        return Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new Dictionary<string, object> { { "success", success }, { "data", data } }));
    }
}
