/*
 * The base for all gadgets. Awake replaces the default level 1 with the saved level for gadgetId
 * when save data and an entry for it exist. Subclasses respond to the three button callbacks and
 * to Cancel.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Gadget : MonoBehaviour
{
    public int level = 1;
    public GadgetId gadgetId;
    /// <summary>
    /// When false, the level set in the inspector is kept.
    /// </summary>
    public bool shouldApplySavedStats = true;
    public List<GadgetId> cancellableGadgets;

    protected virtual void Awake()
    {
        if (shouldApplySavedStats)
        {
            ApplySavedStats();
        }
    }

    private void ApplySavedStats()
    {
        var saveData = GameDataManager.gameData;
        if (saveData == null)
        {
            return;
        }

        var gadgetStatsData = GameDataManager.gameData.GetGadgetStatsData(gadgetId);
        if (gadgetStatsData != null)
        {
            level = gadgetStatsData.level;
        }
    }

    public virtual void Initialize(GameObject player)
    {

    }

    public abstract void OnActionButtonDown();
    public abstract void OnActionButtonPressed();
    public abstract void OnActionButtonUp();
    public abstract void Cancel();
}
