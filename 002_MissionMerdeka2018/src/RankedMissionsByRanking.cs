using System.Collections.Generic;

/// <summary>
/// The missions of one rank, in level order: missions[0] is level 1.
/// </summary>
public class RankedMissionsByRanking
{
    public int missionRank;
    public List<RankedMissionInfo> missions = new List<RankedMissionInfo>();

    public RankedMissionsByRanking(int missionRank)
    {
        this.missionRank = missionRank;
    }
}
