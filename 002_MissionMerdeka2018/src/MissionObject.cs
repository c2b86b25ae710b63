using UnityEngine;

/// <summary>
/// Scene-side behaviour for one active mission, bound to the MissionRecord holding its saved
/// progress.
/// </summary>
public abstract class MissionObject : MonoBehaviour
{
    public string id { get; set; }
    public MissionRecord missionRecord { get; protected set; } // Updated mission object binds with unique mission record.
    public MissionInfo missionInfo { get; protected set; } // Static mission data information for a specific mission object.

    /// <summary>
    /// Should be called by MissionManager when a mission object is instantiated.
    /// </summary>
    public virtual void Initialize(MissionRecord missionRecord)
    {
        this.missionRecord = missionRecord;
        id = missionRecord.id;
        // missionInfo is null when the id has no loaded data, and subclasses cast it without a
        // check.
        missionInfo = MissionManager.GetMissionInfo(id);
    }

    /// <summary>
    /// Should be called by MissionManager when a new scene is loaded.
    /// </summary>
    public virtual void OnSceneLoaded()
    {
    }

    /// <summary>
    /// Should be called when mission progress is updated.
    /// </summary>
    public virtual void OnProgressUpdated()
    {
        // Mark the mission as completed when the target progress is reached:
        if (!missionRecord.isCompleted && GetCurrentProgressPercent() >= 1f)
        {
            // Set before raising the event so a second update cannot complete the mission twice.
            missionRecord.isCompleted = true;
            MissionManager.OnMissionCompleted(id);
        }
    }

    /// <summary>
    /// Returns the percentage of the current progress to the target progress.
    /// </summary>
    public virtual float GetCurrentProgressPercent()
    {
        // Example: progress 3 with targetProgress 5 gives 0.6; values over the target clamp to 1.
        return Mathf.Clamp01(missionRecord.progress / missionInfo.targetProgress);
    }
}
