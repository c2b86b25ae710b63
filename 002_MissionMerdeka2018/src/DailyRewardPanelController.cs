/*
 * Daily reward view. On activation it creates one button per reward day (only once) and marks each
 * day collected, selected or hidden from the saved reward set and today's index. Clicking today's
 * button claims the reward. If a rewarded video is available, the player is first asked whether to
 * watch it to double the amount, and the video's completed event triggers the doubled claim. A
 * claim updates the currency panel and opens the reward panel, whose closing also closes this
 * view.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardPanelController : UIViewController
{
    public PlayerCronPanelController cronPanelController;
    public DailyRewardListItem rewardListItemPrefab;
    public Transform rewardListItemContainer;
    public string messagePromptDoubleReward;

    private List<DailyRewardListItem> rewardListItems;
    private DailyRewardListItem selectedListItem;
    private bool doubleReward;

    protected override void ActivateView()
    {
        base.ActivateView();
        // The flag is reset on every activation so a doubled claim does not carry over to the next
        // opening.
        doubleReward = false;
        InitializeRewardList();
        MobileAdsManager.RewardedVideoCompletedEvent += OnRewardVideoCompleted;
    }

    protected override void DeactivateView()
    {
        MobileAdsManager.RewardedVideoCompletedEvent -= OnRewardVideoCompleted;
        base.DeactivateView();
    }

    private void InitializeRewardList()
    {
        // Buttons are created only on the first activation; later activations reuse them and just
        // refresh their state.
        if (rewardListItems == null)
        {
            rewardListItems = new List<DailyRewardListItem>();

            for (int i = 0; i < GameData.MaxDailyRewardDays; i++)
            {
                DailyRewardListItem listItem = Instantiate(rewardListItemPrefab);
                listItem.transform.SetParent(rewardListItemContainer, false);
                rewardListItems.Add(listItem);

                // The lambda captures the listItem local declared inside the loop, so each button
                // reports its own item.
                listItem.onClick.AddListener(() =>
                {
                    OnRewardListItemClicked(listItem);
                });
            }
        }

        GameData gameData = GameDataManager.gameData;
        int rewardSetIndex = gameData.selectedDailyRewardSetIndex;

        int todayIndex = gameData.GetTodayRewardIndex();

        for (int i = 0; i < rewardListItems.Count; i++)
        {
            DailyRewardListItem listItem = rewardListItems[i];
            Reward reward = RewardManager.GetDailyReward(rewardSetIndex, i);
            int dayNumber = i + 1;
            int todayNumber = todayIndex + 1;
            bool isSelected = i == todayIndex;

            bool isCollected = false;

            if (i < todayIndex) // days before today will be marked as itemCollected
            {
                isCollected = true;
            }
            else if (i == todayIndex) // today can be collected if not yet collected
            {
                isCollected = !GameDataManager.gameData.CanClaimDailyReward();
            }

            bool hidden = !isSelected && i == rewardListItems.Count - 1; // last day of the reward will be hidden until selected

            listItem.Initialize(reward, isSelected, isCollected, hidden, dayNumber, todayNumber);
        }
    }

    private bool CanDoubleReward()
    {
        if (!GameDataManager.gameData.CanClaimDailyReward())
        {
            return false;
        }
        if (MobileAdsManager.instance != null && MobileAdsManager.instance.HasRewardedVideo())
        {
            return true;
        }
        return false;
    }

    private void OnRewardListItemClicked(DailyRewardListItem listItem)
    {
        // This also ignores a click that arrives after today's reward has already been claimed.
        if (!GameDataManager.gameData.CanClaimDailyReward())
        {
            return;
        }

        // The selected item is stored because the video completion callback carries no argument;
        // OnRewardVideoCompleted reads it to know which day to collect.
        selectedListItem = listItem;

        if (CanDoubleReward())
        {
            MessageBox.instance.Show(messagePromptDoubleReward, MessageBoxButtons.YesNo, (MessageBoxResult result) =>
            {
                if (result == MessageBoxResult.Yes)
                {
                    ShowRewardedVideo();
                }
                else
                {
                    doubleReward = false;
                    CollectReward(listItem);
                }
            });
        }
        else
        {
            CollectReward(listItem);
        }
    }

    private void CollectReward(DailyRewardListItem listItem)
    {
        listItem.OnCollected();
        Reward reward = listItem.reward;

        if (doubleReward)
        {
            // For example, an amount of 50 is claimed as 100.
            reward.amount *= 2;
        }

        GameDataManager.gameData.ClaimDailyReward(reward);
        cronPanelController.UpdateCronCount();

        RewardPanelController.instance.Show(reward);
        // The handler is added on each claim and removed in OnRewardPanelClosed, so closing the
        // reward panel closes this view once.
        RewardPanelController.instance.ViewClosedEvent += OnRewardPanelClosed;
    }

    private void ShowRewardedVideo()
    {
        MobileAdsManager.instance.ShowRewardedVideo(RewardedAdsPurpose.DoubleReward);
    }

    private void OnRewardVideoCompleted()
    {
        // The flag is set before collecting so CollectReward doubles the amount.
        doubleReward = true;
        CollectReward(selectedListItem);
    }

    private void OnRewardPanelClosed()
    {
        RewardPanelController.instance.ViewClosedEvent -= OnRewardPanelClosed;
        Close();
    }
}
