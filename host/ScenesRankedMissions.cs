using UnityEngine;

/// <summary>The content of a ranked mission scene, built for the goal of its mission data.</summary>
public static partial class Scenes
{
    /// <summary>
    /// A level's content (two soldiers, 20 cron and the goal), with as many soldiers as a Demolition mission has to
    /// destroy and cron blocks (10 each) for as much cron as a Cron Rush has to collect.
    /// </summary>
    static void BuildRankedMissionContent()
    {
        BuildLevelContent();
        RankedMissionInfo mission = RankedMissionInfoManager.GetMissionInfo();
        if (mission == null) return;
        int soldiers = mission.missionType == RankedMissionType.EnemyCount ? mission.clearRequirement : 2;
        for (int i = 2; i < soldiers; i++)
            BuildCodeSoldier("CodeSoldier" + (i + 1), new Vector3(-12f + (i % 5) * 6f, 0f, 6f + (i / 5) * 6f));
        int blocks = mission.missionType == RankedMissionType.CronCount ? (mission.clearRequirement + 9) / 10 : 2;
        for (int i = 2; i < blocks; i++)
            BuildCronBlock("CronBlock" + (i + 1), new Vector3(-6f + (i % 4) * 4f, 1f, 2f + (i / 4) * 3f), 10);
    }
}
