/*
 * Measures how fully one character's upgrades are levelled. Progress is the mean
 * levelProgressPercent over playerId's upgrade items, rechecked whenever an upgrade limit is
 * reached. The achievement is revealed once that character has debuted.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievement_CompleteUpgrades : AchievementObject
{
    public CharacterId playerId;

    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener<UpgradeItem>("UpgradeLimitReached", OnUpgradeLimitReached);
        }
    }

    void OnUpgradeLimitReached(UpgradeItem upgradeItem)
    {
        // The UpgradeItem that arrives with the message is ignored, and all items are reloaded and
        // averaged.
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return GameDataManager.gameData.IsCharacterDebuted(playerId);
    }

    /// <summary>
    /// This overrides the percent directly, so data.targetProgress plays no part here. A missing or
    /// empty item list gives 0.
    /// </summary>
    public override float GetCurrentProgressPercent()
    {
        List<UpgradeItem> upgradeItems = UpgradeItemInfoManager.LoadPlayerUpgradeItems(playerId);
        if (upgradeItems == null || upgradeItems.Count == 0)
        {
            return 0f;
        }

        float totalLevelProgress = 0f;
        foreach (var upgradeItem in upgradeItems)
        {
            totalLevelProgress += upgradeItem.levelProgressPercent;
        }

        // For example, three items at 1, 0.5 and 0 sum to 1.5, which averages to 0.5.
        return Mathf.Clamp01(totalLevelProgress / upgradeItems.Count);
    }
}
