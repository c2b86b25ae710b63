/*
 * A reward chest that pays out once when the player interacts with it. On Start it looks up its id
 * in the saved level record and, when oneTimeOnly is set, hides itself if already collected.
 * Collect gives the reward, saves the id, shows the reward panel and optional effect, then
 * deactivates the chest.
 */
using UnityEngine;

public class TreasureChest : GenericInterctableObject
{
    public string id;
    public Reward reward;

    public Transform collectedEffectPrefab;

    public Vector3 collectedEffectOffset;

    public bool oneTimeOnly = true;

    public bool isCollected { get; protected set; }

    /// <summary>
    /// Unity calls Reset when the component is added in the editor, so each new chest gets a
    /// timestamp-based id.
    /// </summary>
    private void Reset()
    {
        ResetId();
    }

    [ContextMenu("Reset ID")]
    void ResetId()
    {
        id = DateTimeHelper.ConvertDateTimeToUnixTimestamp(System.DateTime.Now).ToString();
    }

    protected virtual void Start()
    {
        // The id keys the saved record, so it must stay unique per chest and unchanged once saved.
        isCollected = GameDataManager.gameData.levelObjectRecord.IsTreasureChestCollected(id);

        if (oneTimeOnly && isCollected)
        {
            Deactivate();
        }
    }

    public virtual void Collect()
    {
        // Setting this first makes CanInteract and OnInteractionButtonDown reject repeat presses.
        isCollected = true;

        RewardManager.GiveReward(reward);

        if (oneTimeOnly)
        {
            GameDataManager.gameData.levelObjectRecord.RecordCollectedTreasureChest(id);
        }

        Singleton<GameUIManager>.instance.itemRewardPanel.Show(reward);

        if (collectedEffectPrefab != null)
        {
            ObjectPool.Spawn(collectedEffectPrefab, transform.position + collectedEffectOffset);
        }

        // Only consumable rewards alter the in-game item list, and that menu may not exist.
        if(reward.type == RewardType.ConsumableItem && UIViewSingleton<InGameItemMenuController>.instance != null)
        {
            UIViewSingleton<InGameItemMenuController>.instance.ShouldRegenerateListItems();
        }

        Deactivate();
    }

    public virtual void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public override bool CanInteract(InteractableObjectHandler handler)
    {
        if (isCollected)
        {
            return false;
        }

        return base.CanInteract(handler);
    }

    public override void OnInteractionButtonDown()
    {
        if (isCollected)
            return;

        Collect();
    }
}
