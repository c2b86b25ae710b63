/*
 * Shows an arena leaderboard once the player is logged in to Facebook or has chosen to skip login.
 * When the view activates, or when login completes later, it posts the player's stored arena
 * record once, then fetches the scores, showing a loading view while each request runs. The flags
 * isScorePosted and isGetScoresCompleted outlive each activation, so reopening the panel skips
 * steps already done, and a failed fetch is retried. Initialize must set arenaId before the view
 * activates.
 */
using UnityEngine;

public class ArenaRankingPanelController : UIViewController
{
    public FacebookLoginPanelController facebookLoginPanelController;

    public LoadingViewController loadingViewController;

    public RankingItemListController rankingItemListController;

    public ArenaId arenaId { get; private set; }

    public ScoreInfo currentUserScoreInfo { get; private set; }

    /// <summary>
    /// Set when the post callback fires, whatever its result. Nothing here clears it, so each panel
    /// instance posts at most once.
    /// </summary>
    private bool isScorePosted;

    private bool isGetScoresCompleted;

    protected override void Awake()
    {
        base.Awake();

        facebookLoginPanelController.LoginCompletedEvent += OnFacebookLoginCompleted;
    }

    protected override void ActivateView()
    {
        base.ActivateView();

        if (facebookLoginPanelController.IsLoginCompleted())
        {
            facebookLoginPanelController.CloseImmediately();
        }

        // With no login and no skip, the flow stops here and OnFacebookLoginCompleted resumes it
        // after login.
        if (!facebookLoginPanelController.IsLoginCompleted() && !facebookLoginPanelController.skipLogin)
        {
            return;
        }

        ArenaRecord arenaRecord = GameDataManager.gameData.GetArenaRecord(arenaId);

        // The post runs first because its completion handler calls GetScores; returning here keeps
        // both requests from starting at once.
        if (!isScorePosted && arenaRecord != null)
        {
            PostScore(arenaRecord);

            return;
        }

        if (!isGetScoresCompleted)
        {
            GetScores();

            return;
        }
    }

    /// <summary>
    /// A reply that arrives after the panel is disabled is dropped. An unfinished post leaves
    /// isScorePosted false, so the next activation posts again.
    /// </summary>
    private void OnDisable()
    {
        FacebookGameServicesManager.PostScoreCompletedEvent -= OnPostScoreCompleted;
        FacebookGameServicesManager.GetScoresCompletedEvent -= OnGetScoresCompleted;

        if (loadingViewController != null)
        {
            loadingViewController.CloseImmediately();
        }
    }

    public void Initialize(ArenaId arenaId)
    {
        this.arenaId = arenaId;
    }

    private void PostScore(ArenaRecord arenaRecord)
    {
        // Removing before adding keeps exactly one subscription, even when this runs twice.
        FacebookGameServicesManager.PostScoreCompletedEvent -= OnPostScoreCompleted;
        FacebookGameServicesManager.PostScoreCompletedEvent += OnPostScoreCompleted;
        FacebookGameServicesManager.PostArenaScore(arenaRecord.characterId, arenaId, arenaRecord.playerLevel, arenaRecord.score);

        loadingViewController.Show();
        loadingViewController.ChangeState(LoadingViewController.State.Loading);
    }

    public void GetScores()
    {
        FacebookGameServicesManager.GetScoresCompletedEvent -= OnGetScoresCompleted;
        FacebookGameServicesManager.GetScoresCompletedEvent += OnGetScoresCompleted;

        isGetScoresCompleted = false;

        FacebookGameServicesManager.GetArenaScores(arenaId);

        loadingViewController.Show();
        loadingViewController.ChangeState(LoadingViewController.State.Loading);
    }

    private void OnFacebookLoginCompleted()
    {
        // ActivateView already starts the requests when skipLogin is set, so this handler does
        // nothing in that case.
        if (facebookLoginPanelController.skipLogin)
        {
            return;
        }

        ArenaRecord arenaRecord = GameDataManager.gameData.GetArenaRecord(arenaId);

        if (!isScorePosted && arenaRecord != null)
        {
            PostScore(arenaRecord);

            return;
        }

        if (!isGetScoresCompleted)
        {
            GetScores();

            return;
        }
    }

    private void OnPostScoreCompleted(bool result)
    {
        // The result is not checked, so a failed post still counts as done and moves on to
        // fetching scores.
        isScorePosted = true;
        FacebookGameServicesManager.PostScoreCompletedEvent -= OnPostScoreCompleted;

        GetScores();
    }

    private void OnGetScoresCompleted(System.Collections.Generic.List<ScoreInfo> scoreInfoList)
    {
        FacebookGameServicesManager.GetScoresCompletedEvent -= OnGetScoresCompleted;

        // A null list means the fetch failed. The error state stays on screen, and the false flag
        // lets the next activation or login try again.
        if (scoreInfoList == null)
        {
            isGetScoresCompleted = false;

            loadingViewController.ChangeState(LoadingViewController.State.Error);

            return;
        }

        isGetScoresCompleted = true;

        currentUserScoreInfo = null;
        string currentUserId = FacebookGameServicesManager.GetUserId();

        // The loop does not stop at a match, so the last entry with the player's id wins. The
        // value stays null when the player is not in the list.
        for (int i = 0; i < scoreInfoList.Count; i++)
        {
            if (scoreInfoList[i].userId == currentUserId)
            {
                currentUserScoreInfo = scoreInfoList[i];
            }
        }

        rankingItemListController.Initialize(scoreInfoList);

        loadingViewController.ChangeState(LoadingViewController.State.LoadingFinished);
        loadingViewController.Close();
    }

    /// <summary>
    /// Does nothing when the current player had no entry in the last fetched list.
    /// </summary>
    public void SelectCurrentUserScore()
    {
        if (currentUserScoreInfo == null)
        {
            return;
        }

        rankingItemListController.SelectListItem(currentUserScoreInfo);
    }
}
