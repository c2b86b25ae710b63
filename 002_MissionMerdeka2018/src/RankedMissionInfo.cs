using System;
using System.Collections.Generic;

/// <summary>
/// One ranked mission: its goal (type and clear requirement), texts, playable characters and the
/// rewards for its first clear. Loaded from RankedMission/Data/&lt;language&gt;/Rank N/Rank_N_Mission_M.
/// </summary>
[Serializable]
public class RankedMissionInfo
{
    public string id;
    public RankedMissionType missionType;
    public int clearRequirement;
    public string missionTitle;
    public string missionDetails;
    public List<CharacterId> playableCharacter = new List<CharacterId>();
    public List<Reward> rewards = new List<Reward>();

    public RankedMissionInfo() { }

    public RankedMissionInfo(string id, RankedMissionType missionType, int clearRequirement, List<Reward> rewards)
    {
        this.id = id;
        this.missionType = missionType;
        this.clearRequirement = clearRequirement;
        this.rewards = rewards ?? new List<Reward>();
    }
}
