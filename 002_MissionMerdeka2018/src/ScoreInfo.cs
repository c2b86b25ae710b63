using System;

/// <summary>
/// One leaderboard row: who scored what, at which rank.
/// </summary>
[Serializable]
public class ScoreInfo
{
    public string userId;
    public string userName;
    public int score;
    public int rank;
}
