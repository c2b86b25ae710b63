using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands rewards to the save game and names them for display. Also serves the daily reward sets
/// from Data/DailyRewardSets, one reward per day of a GameData.MaxDailyRewardDays chain.
/// </summary>
public static class RewardManager
{
    private const string DailyRewardSetsInResources = "Data/DailyRewardSets";

    private static List<List<Reward>> _dailyRewardSets;

    /// <summary>
    /// Loaded once; an empty list when the file is missing.
    /// </summary>
    private static List<List<Reward>> dailyRewardSets
    {
        get
        {
            if (_dailyRewardSets == null)
            {
                _dailyRewardSets = DataSerializer.DeserializeXmlInResources<List<List<Reward>>>(DailyRewardSetsInResources);

                if (_dailyRewardSets == null)
                {
                    Debug.LogError("Failed to load daily reward sets in Resources/" + DailyRewardSetsInResources);
                    _dailyRewardSets = new List<List<Reward>>();
                }
            }
            return _dailyRewardSets;
        }
    }

    /// <summary>
    /// Currency goes to the wallet; items go to the inventory, an equipment only once.
    /// </summary>
    public static void GiveReward(Reward reward)
    {
        GameData gameData = GameDataManager.gameData;

        if (reward == null || gameData == null)
        {
            return;
        }

        switch (reward.type)
        {
            case RewardType.Currency:
                gameData.AddCurrency(reward.amount);
                break;

            case RewardType.ConsumableItem:
                gameData.playerInventory.AddItem(reward.id, reward.amount);
                break;

            case RewardType.Equipment:
                if (!gameData.playerInventory.ContainsItem(reward.id))
                {
                    gameData.playerInventory.AddItem(reward.id, 1);
                }
                break;
        }
    }

    /// <summary>
    /// "500 CR" for currency, the item's name with "x N" for more than one item.
    /// </summary>
    public static string GetRewardName(Reward reward)
    {
        if (reward == null)
        {
            return string.Empty;
        }

        if (reward.type == RewardType.Currency)
        {
            return GameData.GetFormattedCurrencyWithUnit(reward.amount);
        }

        string name = reward.id;
        ItemDescription description = ItemDataManager.LoadItemDescription(reward.id);

        if (description != null && !string.IsNullOrEmpty(description.name))
        {
            name = description.name;
        }

        return reward.amount > 1 ? string.Format("{0} x{1}", name, reward.amount) : name;
    }

    public static int SelectDailyRewardSetIndex()
    {
        return dailyRewardSets.Count > 0 ? Random.Range(0, dailyRewardSets.Count) : 0;
    }

    /// <summary>
    /// A fresh copy each call, so a caller may change the amount (e.g. double it) safely.
    /// </summary>
    public static Reward GetDailyReward(int rewardSetIndex, int dayIndex)
    {
        if (rewardSetIndex < 0 || rewardSetIndex >= dailyRewardSets.Count)
        {
            return null;
        }

        List<Reward> rewardSet = dailyRewardSets[rewardSetIndex];

        if (dayIndex < 0 || dayIndex >= rewardSet.Count)
        {
            return null;
        }

        Reward reward = rewardSet[dayIndex];
        return new Reward(reward.type, reward.id, reward.amount);
    }
}
