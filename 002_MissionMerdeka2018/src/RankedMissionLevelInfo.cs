using System.Collections.Generic;

/// <summary>
/// Snapshot of the ranked mode: every rank's missions and the highest rank the player reached.
/// </summary>
public class RankedMissionLevelInfo
{
    public int highestRankAchieved;
    public List<RankedMissionsByRanking> missionsByRanking = new List<RankedMissionsByRanking>();

    /// <summary>
    /// Ranks 1 up to the highest achieved, in rank order.
    /// </summary>
    public List<RankedMissionsByRanking> GetAllMissionsUnlocked()
    {
        List<RankedMissionsByRanking> unlocked = new List<RankedMissionsByRanking>();

        for (int i = 0; i < missionsByRanking.Count; i++)
        {
            if (missionsByRanking[i].missionRank <= highestRankAchieved)
            {
                unlocked.Add(missionsByRanking[i]);
            }
        }

        return unlocked;
    }
}
