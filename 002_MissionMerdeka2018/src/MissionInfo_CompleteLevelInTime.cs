/*
 * Mission definition for finishing one level within a time limit, where targetProgress holds that
 * limit in seconds. Its description is filled with the world name, the sub-level and a timer
 * string, and it is offered only once that level has been completed.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionInfo_CompleteLevelInTime : MissionInfo
{
    private const string DefaultIcon = "Icon_CompleteLevelInTime";

    public int level;

    public override string missionObjectTypeName
    {
        get { return typeof(Mission_CompleteLevelInTime).Name; }
    }

    private string WorldLevelName
    {
        get
        {
            var worldLevel = LevelInfoManager.GetWorldLevel(level);
            var worldInfo = LevelInfoManager.GetWorldLevelInfo(worldLevel.world);
            return string.Format("{0} Level {1}", worldInfo.worldName, worldLevel.subLevel);                
        }
    }

    public override string formattedTitle
    {
        // Any {0} in the title is filled with an empty string, so that placeholder disappears from
        // the text.
        get { return string.Format(title, string.Empty); }
    }

    public override string formattedDescription
    {
        get
        {
            var ts = System.TimeSpan.FromSeconds(targetProgress);
            return string.Format(description, WorldLevelName, UIUtility.GetTimerString(ts));
        }
    }

    public override bool IsMissionAvailable()
    {
        return GameDataManager.gameData.IsLevelCompleted(level);
    }

    public override Sprite LoadIcon()
    {
        // The default name is written back into the field, so later calls skip this branch.
        if (string.IsNullOrEmpty(icon))
            icon = DefaultIcon;
        
        return base.LoadIcon();
    }
}
