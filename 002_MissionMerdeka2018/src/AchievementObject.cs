/*
 * Base class for the per-achievement trackers. Initialize binds the id and its data and records
 * whether the achievement is already complete. Subclasses subscribe in OnSceneLoaded and call
 * OnProgressUpdated on the messages they care about. The base class turns the first transition to
 * complete into exactly one AchievementManager.OnAchievementCompleted call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class AchievementObject : MonoBehaviour
{
    public AchievementId id { get; private set; }

    /// <summary>
    /// This is a latch: it is set true at most once and is never reset.
    /// </summary>
    public bool isCompleted { get; private set; }

    protected AchievementData data;

    public virtual void Initialize(AchievementId id)
    {
        this.id = id;

        data = AchievementManager.GetAchievementData(id);

        isCompleted = AchievementManager.IsAchievementCompleted(id);
    }

    public virtual void OnSceneLoaded()
    {
    }

    public virtual void OnProgressUpdated()
    {
        // Once isCompleted is set, later progress messages do nothing.
        if (!isCompleted && AchievementManager.IsAchievementCompleted(id))
        {
            isCompleted = true;
            AchievementManager.OnAchievementCompleted(id);
        }
    }

    public abstract bool IsRevealed();

    public virtual float GetCurrentProgress()
    {
        return 0f;
    }

    public virtual float GetCurrentProgressPercent()
    {
        // For example, progress 30 with a targetProgress of 120 gives 0.25. Progress above the
        // target clamps to 1.
        return Mathf.Clamp01(GetCurrentProgress() / data.targetProgress);
    }
}
