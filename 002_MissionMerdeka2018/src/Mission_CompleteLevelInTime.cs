/*
 * Mission that completes when its level is cleared within a time limit, read from the mission
 * info's targetProgress. It listens for LevelCompleted only while the mission is incomplete and
 * that level is the one loaded.
 */
using UnityEngine;

public class Mission_CompleteLevelInTime : MissionObject
{
    int level;
    float targetTime;

    public override void Initialize(MissionRecord missionRecord)
    {
        base.Initialize(missionRecord);

        MissionInfo_CompleteLevelInTime info = missionInfo as MissionInfo_CompleteLevelInTime;
        level = info.level;
        targetTime = info.targetProgress;
    }

    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!missionRecord.isCompleted && LevelInfoManager.GetCurrentLevel() == level)
        {
            Messenger.AddListener("LevelCompleted", OnLevelCompleted);
        }
    }

    void OnLevelCompleted()
    {
        // Equal times pass: with targetTime 90, a clear time of exactly 90 completes the mission.
        if (Singleton<GameManager>.instance.levelClearTime <= targetTime)
        {
            // Force mission completion
            missionRecord.progress = missionInfo.targetProgress;
            OnProgressUpdated();
        }
    }
}
