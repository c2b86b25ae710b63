/*
 * Serializable rank progress. highestRankAchieved starts at 1 and only ever rises;
 * SetHighestRankAchieved also passes each rise on to RankedMissionInfoManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class RankedMissionRankingRecord
{
    public int currentRanking;
    public int highestRankAchieved = 1;

    public RankedMissionRankingRecord() { }

    /// <summary>
    /// For example, 3 gives a current ranking of 3 and a highest rank of 3, while 0 leaves the
    /// highest rank at 1.
    /// </summary>
    public RankedMissionRankingRecord(int highestRank)
    {
        currentRanking = highestRank;
        if (currentRanking > highestRankAchieved)
        {
            highestRankAchieved = currentRanking;
        }
    }

    public void SetHighestRankAchieved(int currentRank)
    {
        if (currentRank > highestRankAchieved)
        {
            highestRankAchieved = currentRank;
            RankedMissionInfoManager.SetHighestRankAchieved(this.highestRankAchieved);
        }
    }
}
