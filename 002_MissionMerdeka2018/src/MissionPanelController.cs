/*
 * Runs the mission list screen: three reusable list items show the missions held by
 * MissionManager, and the player can claim a reward, swap a mission or get an extra one by
 * watching a rewarded video. ActivateView builds the items once and hooks their events and the
 * video-completed event, and DeactivateView unhooks them. A requested video action is kept in
 * videoRewardType until MobileAdsManager reports completion; then ReplaceMission or FillNewMission
 * changes the mission data and starts an animation coroutine. While a coroutine runs,
 * isTransitioningListItems blocks new prompts, the per-frame token check and closing the view.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionPanelController : UIViewSingleton<MissionPanelController>
{
    /// <summary>
    /// Cooldown in seconds between mission replacements; ReplaceMission adds it to the current
    /// time.
    /// </summary>
    private const int MissionReplacementInterval = 60;

    public MissionListItem missionListItemPrefab;

    public Transform missionListItemContainer;

    public Button buttonNextMission;
    public Text textNextMissionCountdown;

    public string messagePromptReplaceMission;

    public string messagePromptAddNewMission;

    /// <summary>
    /// Created on the first activation with three items and reused afterwards; item i shows
    /// MissionManager.missionObjects[i], or nothing when that index is past the end.
    /// </summary>
    private List<MissionListItem> missionListItems;

    /// <summary>
    /// Set by PromptReplaceMission or ClaimReward and read later by ReplaceMission and
    /// TransitionRemovingListItem, so it must be set before either runs.
    /// </summary>
    private MissionListItem listItemToRemove;

    /// <summary>
    /// Set by ShowRewardedVideo and read when the video completes to pick which action to run.
    /// </summary>
    private VideoRewardType videoRewardType;

    /// <summary>
    /// True while a fill or remove animation runs; only the two transition coroutines set and clear
    /// it.
    /// </summary>
    private bool isTransitioningListItems;

    /// <summary>
    /// Static, so the cooldown outlives closing and reopening the panel; its default of
    /// DateTime.MinValue lets the first replacement through.
    /// </summary>
    private static DateTime nextMissionReplacementTime;

    /// <summary>
    /// Polls the token refill every frame once the view is fully shown, but skips frames during an
    /// animation or while a rewarded video is loading.
    /// </summary>
    private void Update()
    {
        if (viewState != ViewState.ActiveAndFinished)
        {
            return;
        }

        if (isTransitioningListItems)
        {
            return;
        }

        if (MobileAdsManager.instance.isLoadingRewardedVideo)
        {
            return;
        }

        // The token count is read before and after the refill, so a rise such as 0 to 1 counts as
        // the countdown ending and a new mission is filled.
        int lastMissionToken = GameDataManager.gameData.missionToken;

        GameDataManager.gameData.UpdateMissionTokenRefill();

        UpdateNextMissionCountdown();

        int currentMissionToken = GameDataManager.gameData.missionToken;
        if (currentMissionToken > lastMissionToken)
        {
            OnCountdownFinished();
        }
    }

    protected override void ActivateView()
    {
        base.ActivateView();

        // Items are built only on the first activation; later activations reuse the same three.
        if (missionListItems == null)
        {
            missionListItems = new List<MissionListItem>();
            for (int i = 0; i < 3; i++)
            {
                MissionListItem listItem = Instantiate(missionListItemPrefab);
                listItem.transform.SetParent(missionListItemContainer, false);
                missionListItems.Add(listItem);
            }
        }

        // Handlers are added on every activation and removed in DeactivateView, which keeps
        // exactly one subscription while the view is open.
        foreach (MissionListItem listItem in missionListItems)
        {
            listItem.ClaimRewardEvent += ClaimReward;
            listItem.ReplaceMissionEvent += PromptReplaceMission;
        }

        if (GameDataManager.gameData != null)
        {
            // The refill runs before FillMissions, so tokens earned while the panel was closed
            // count when the list is filled.
            GameDataManager.gameData.UpdateMissionTokenRefill();
        }

        MissionManager.FillMissions();

        InitializeMissionListItems();
        ToggleButtonNextMission();

        UpdateNextMissionCountdown();

        MobileAdsManager.RewardedVideoCompletedEvent += OnRewardVideoCompleted;
    }

    protected override void DeactivateView()
    {
        foreach (MissionListItem listItem in missionListItems)
        {
            listItem.ClaimRewardEvent -= ClaimReward;
            listItem.ReplaceMissionEvent -= PromptReplaceMission;
        }

        MobileAdsManager.RewardedVideoCompletedEvent -= OnRewardVideoCompleted;

        base.DeactivateView();
    }

    /// <summary>
    /// Closing is refused during an animation so the coroutines don't keep running on a closed
    /// view.
    /// </summary>
    public override bool CanCloseView()
    {
        if (isTransitioningListItems)
        {
            return false;
        }
        return base.CanCloseView();
    }

    private void InitializeMissionListItems()
    {
        List<MissionObject> missionObjects = MissionManager.missionObjects;

        bool canReplaceMission = false;
        // Replace buttons are enabled only after the cooldown has passed, MissionManager has a
        // spare mission and a rewarded video is ready.
        if (DateTime.Now > nextMissionReplacementTime)
        {
            if (MissionManager.HasAvailableMission() &&
                MobileAdsManager.instance.HasRewardedVideo())
            {
                canReplaceMission = true;
            }
        }

        // Slots past the end of the mission list get a null mission; for example, with two
        // missions slot 2 receives null.
        for (int i = 0; i < missionListItems.Count; i ++)
        {
            MissionObject missionObject = null;
            if (i < missionObjects.Count)
            {
                missionObject = missionObjects[i];
            }
            missionListItems[i].Initialize(missionObject, canReplaceMission);
        }
    }

    private void UpdateNextMissionCountdown()
    {
        TimeSpan countdown = GameDataManager.gameData.GetTimeToNextMissionToken();
        // A refill time already in the past gives a negative span, which is shown as zero rather
        // than as a negative timer.
        if (countdown.TotalSeconds < 0)
        {
            countdown = TimeSpan.Zero;
        }
        textNextMissionCountdown.text = UIUtility.GetTimerString(countdown);
    }

    private void ToggleButtonNextMission()
    {
        buttonNextMission.gameObject.SetActive(CanFillNewMission());
    }

    /// <summary>
    /// The extra-mission button is offered only while a spare mission exists, the list has room and
    /// no token is held.
    /// </summary>
    private bool CanFillNewMission()
    {
        return MissionManager.HasAvailableMission() &&
               !MissionManager.IsCurrentMissionListFull() &&
               GameDataManager.gameData.missionToken == 0;
    }

    /// <summary>
    /// Called from the UI. It asks for confirmation, then plays a rewarded video whose completion
    /// runs FillNewMission.
    /// </summary>
    public void PromptFillNewMission()
    {
        if (isTransitioningListItems)
        {
            return;
        }

        if (!CanFillNewMission())
        {
            return;
        }

        MessageBox.instance.Show(
            messagePromptAddNewMission,
            MessageBoxButtons.YesNo,
            result =>
            {
                if (result == MessageBoxResult.Yes)
                {
                    ShowRewardedVideo(VideoRewardType.FillNewMission);
                }
            }
        );
    }

    /// <summary>
    /// Reached from the video reward and from Update when the refill countdown ends; the mission
    /// data changes first, then TransitionFillingNewListItem shows the result.
    /// </summary>
    private void FillNewMission()
    {
        GameDataManager.gameData.AddMissionToken();

        MissionManager.FillMissions();

        GameDataManager.gameData.StartRefillMissionToken();

        UpdateNextMissionCountdown();
        ToggleButtonNextMission();

        StartCoroutine(TransitionFillingNewListItem());
    }

    private void PromptReplaceMission(MissionListItem listItem)
    {
        if (isTransitioningListItems)
        {
            return;
        }

        // Kept in a field because the confirmation and the video finish later; ReplaceMission
        // reads it after the video completes.
        listItemToRemove = listItem;

        MessageBox.instance.Show(
            messagePromptReplaceMission,
            MessageBoxButtons.YesNo,
            result =>
            {
                if (result == MessageBoxResult.Yes)
                {
                    ShowRewardedVideo(VideoRewardType.ReplaceMission);
                }
            }
        );
    }

    private void ReplaceMission()
    {
        // Starts the cooldown: after a replacement at time T, InitializeMissionListItems disables
        // replace buttons until after T + 60 s.
        nextMissionReplacementTime = DateTime.Now.AddSeconds(MissionReplacementInterval);

        MissionManager.ReplaceMission(listItemToRemove.missionObject.missionRecord);

        StartCoroutine(TransitionRemovingListItem());
    }

    private void ClaimReward(MissionListItem listItem)
    {
        if (isTransitioningListItems)
        {
            return;
        }

        listItemToRemove = listItem;
        // The handler is added after Show and removed in OnRewardClaimed, so the list animates
        // only once the reward panel closes.
        RewardPanelController.instance.Show(listItem.missionObject.missionInfo.reward);
        RewardPanelController.instance.ViewClosedEvent += OnRewardClaimed;

        // The mission leaves MissionManager at once, but the list item keeps showing it until the
        // removal animation reinitializes the items.
        MissionManager.ClaimAndRemoveMission(listItem.missionObject);
    }

    private void OnRewardClaimed()
    {
        RewardPanelController.instance.ViewClosedEvent -= OnRewardClaimed;

        ToggleButtonNextMission();

        StartCoroutine(TransitionRemovingListItem());
    }

    private void OnCountdownFinished()
    {
        Debug.Log("Countdown finished.");

        FillNewMission();
    }

    /// <summary>
    /// Fades out each previously empty slot that now has a mission, refreshes all items with the
    /// new data while they are hidden, then fades the same slots back in, taking 0.3 s each way.
    /// </summary>
    private IEnumerator TransitionFillingNewListItem()
    {
        isTransitioningListItems = true;

        List<MissionObject> missionObjects = MissionManager.missionObjects;
        List<MissionListItem> targetListItems = new List<MissionListItem>();
        for (int i = 0; i < missionListItems.Count; i ++)
        {
            MissionListItem listItem = missionListItems[i];
            // Only slots that were empty and now have a mission are animated; other slots update
            // without a fade.
            if (listItem.currentState == MissionListItem.State.NotAvailable)
            {
                MissionObject missionObject = null;
                if (i < missionObjects.Count)
                {
                    missionObject = missionObjects[i];
                }

                if (missionObject != null)
                {
                    targetListItems.Add(listItem);
                }
            }
        }

        // Every tween is inserted at time 0, so all of them run together; with no target items the
        // sequence is empty.
        Sequence fadeSequence = DOTween.Sequence();
        Tween fadeTween = null;

        foreach (MissionListItem listItem in targetListItems)
        {
            fadeTween = listItem.canvasGroup.DOFade(0.0f, 0.3f);
            fadeSequence.Insert(0.0f, fadeTween);
        }

        yield return fadeSequence.WaitForCompletion();

        InitializeMissionListItems();

        fadeSequence = DOTween.Sequence();
        foreach (MissionListItem listItem in targetListItems)
        {
            fadeTween = listItem.canvasGroup.DOFade(1.0f, 0.3f);
            fadeSequence.Insert(0.0f, fadeTween);
        }

        yield return fadeSequence.WaitForCompletion();

        isTransitioningListItems = false;
    }

    /// <summary>
    /// Animates a removal: the removed item fades while the items below it slide up one slot, then
    /// every item is refilled with the shifted data and snapped back into place, and the last slot
    /// fades in.
    /// </summary>
    private IEnumerator TransitionRemovingListItem()
    {
        isTransitioningListItems = true;

        // Positions are saved so the items can be put back after sliding, since the same objects
        // are reused to show the shifted data.
        Vector3[] originalListItemPositions = new Vector3[missionListItems.Count];
        for (int i = 0; i < missionListItems.Count; i ++)
        {
            originalListItemPositions[i] = missionListItems[i].transform.localPosition;
        }

        int targetItemIndex = missionListItems.IndexOf(listItemToRemove);
        Sequence moveSequence = DOTween.Sequence();
        Tween moveTween = null;

        moveTween = listItemToRemove.canvasGroup.DOFade(0.0f, 0.3f);
        moveSequence.Insert(0.0f, moveTween);

        // Each later item moves to the y of the item above it; for example, removing item 0 of 3
        // moves item 1 to item 0's y and item 2 to item 1's y.
        for (int i = targetItemIndex + 1; i < missionListItems.Count; i ++)
        {
            moveTween = missionListItems[i].transform.DOLocalMoveY(missionListItems[i - 1].transform.localPosition.y, 0.3f);
            moveSequence.Insert(0.0f, moveTween);
        }
        yield return moveSequence.WaitForCompletion();

        // Rebinding the data here makes each item show the mission that slid into its slot, so
        // restoring the positions keeps every mission where it was last shown.
        InitializeMissionListItems();

        for (int i = 0; i < missionListItems.Count; i ++)
        {
            missionListItems[i].transform.localPosition = originalListItemPositions[i];
        }
        // The removed item's alpha was faded to 0 and must be restored, because the object stays
        // in use for another slot.
        listItemToRemove.canvasGroup.alpha = 1.0f;

        // From() animates alpha from 0 up to its current value, fading in the last slot, which the
        // shift left empty.
        moveTween = missionListItems[missionListItems.Count - 1].canvasGroup.DOFade(0.0f, 0.3f).From();
        yield return moveTween.WaitForCompletion();

        isTransitioningListItems = false;
    }

    /// <summary>
    /// The mission action waits until the ad reports completion; the type is stored in a field
    /// because the completion callback takes no arguments.
    /// </summary>
    private void ShowRewardedVideo(VideoRewardType videoRewardType)
    {
        this.videoRewardType = videoRewardType;
        MobileAdsManager.instance.ShowRewardedVideo(RewardedAdsPurpose.Undefined);
    }

    private void OnRewardVideoCompleted()
    {
        if (videoRewardType == VideoRewardType.ReplaceMission)
        {
            ReplaceMission();
        }
        else if (videoRewardType == VideoRewardType.FillNewMission)
        {
            FillNewMission();
        }
    }

    /// <summary>
    /// The mission action that a completed rewarded video should perform.
    /// </summary>
    public enum VideoRewardType
    {
        ReplaceMission,
        FillNewMission
    }
}
