/*
 * Revival prompt with a countdown. Show sets which of the pay and watch-ad buttons can be used.
 * Activation resets the timer and the decision, fills in the cost and remaining revivals, shows
 * the currency panel and subscribes to the rewarded-video event. Update counts unscaled time and
 * closes the view when the timer runs out, leaving decision false. Paying deducts the revival cost
 * and refreshes the currency panel, while a finished video decides yes at no cost, and Close
 * unsubscribes so that each activation holds one subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class RevivalViewController : UIViewController
{
    #region public editor properties
    public Text textRevivalCost;
    public Text textTitle;
    public Slider timer;
    public Button buttonYes;
    public Button buttonShowVideoAd;

    /// <summary>
    /// Seconds of unscaled time before the prompt closes on its own.
    /// </summary>
    public float decisionTimerDuration = 3.0f;

    public string titleFormat_standard = "Rescue me!";
    /// <summary>
    /// Used while revivals remain; with 2 left the title reads "Rescue me! (2 left)".
    /// </summary>
    public string titleFormat_hasRevivalCountLeft = "Rescue me! ({0} left)";
    #endregion

    #region internal properties
    /// <summary>
    /// Read after the view closes; true only when yes was chosen, either by paying or by a finished
    /// video.
    /// </summary>
    public bool decision { get; private set; }
    public bool hasCompletedVideoReward { get; private set; }

    public float elapsedDecisionTime
    {
        get
        {
            return _elapsedDecisionTime;
        }
        private set
        {
            _elapsedDecisionTime = value;
            // The slider shows the elapsed fraction: 1.5 s of the default 3 s gives 0.5.
            timer.value = _elapsedDecisionTime / decisionTimerDuration;
        }
    }
    #endregion

    #region private properties
    private MobileAdsManager mobileAdsManager;
    private float _elapsedDecisionTime;
    #endregion

    #region MonoBehaviour methods
    private void Update()
    {
        if (viewState != ViewState.Activated)
        {
            return;
        }

        // The countdown pauses while a rewarded video loads, and does not run when there is no ads
        // manager.
        if ((mobileAdsManager == null) || mobileAdsManager.isLoadingRewardedVideo)
        {
            return;
        }

        // Unscaled delta keeps the countdown running while game time is paused.
        elapsedDecisionTime += Time.unscaledDeltaTime;
        if (elapsedDecisionTime >= decisionTimerDuration)
        {
            Close();
        }
    }
    #endregion

    #region public methods
    public void Show(bool hasEnoughCurrencyForRevival, bool hasRewardedVideo)
    {
        buttonYes.interactable = hasEnoughCurrencyForRevival;
        buttonShowVideoAd.interactable = hasRewardedVideo;
        
        Show();
    }
    #endregion

    #region UIViewController
    protected override void ActivateView()
    {
        base.ActivateView();

        elapsedDecisionTime = 0.0f;
        decision = false;

        textRevivalCost.text = GameData.GetFormattedCurrencyWithUnit(GameManager.instance.currentRevivalCost);
        if (GameManager.instance.revivalCountLeft > 0)
        {
            textTitle.text = string.Format(titleFormat_hasRevivalCountLeft, GameManager.instance.revivalCountLeft);
        }
        else
        {
            textTitle.text = titleFormat_standard;
        }

        GameUIManager.instance.playerCronPanel.Show();

        mobileAdsManager = MobileAdsManager.instance;
        MobileAdsManager.RewardedVideoCompletedEvent += OnRewardVideoCompleted;
    }

    public override void Close()
    {
        if (CanCloseView())
        {
            GameUIManager.instance.playerCronPanel.Close();
        }

        MobileAdsManager.RewardedVideoCompletedEvent -= OnRewardVideoCompleted;

        base.Close();
    }
    #endregion

    #region listeners
    public void MakeDecisionWithRevivalCost(bool decision)
    {
        MakeDecision(decision, true);
    }

    public void MakeDecision(bool decision, bool substractRevivalCost)
    {
        // Input is ignored while a rewarded video is loading and whenever the view is not in the
        // activated state.
        if ((mobileAdsManager != null) && mobileAdsManager.isLoadingRewardedVideo)
        {
            return;
        }
        
        if (viewState != ViewState.Activated)
        {
            return;
        }

        this.decision = decision;

        // Cost is only taken on a yes through the pay path; the video path passes false.
        if (decision && substractRevivalCost)
        {
            GameManager.instance.SubstractRevivalCost();
            GameUIManager.instance.playerCronPanel.UpdateCronCount();
        }

        Close();
    }

    public void ShowRewardedVideo()
    {
        if (mobileAdsManager != null)
        {
            mobileAdsManager.ShowRewardedVideo(RewardedAdsPurpose.RevivePlayer);
        }
    }
    #endregion

    /// <summary>
    /// Disables the ad button and decides yes without charging currency.
    /// </summary>
    private void OnRewardVideoCompleted()
    {
        hasCompletedVideoReward = true;
        buttonShowVideoAd.interactable = false;

        MakeDecision(true, false);
    }
}
