/*
 * Drives the leaderboard screen. Once login finishes or is skipped, it posts the player's total
 * completed-level score, then fetches scores, then fills the list and the current user's details.
 * The chain runs through FacebookGameServicesManager events: PostScoreCompleted leads to
 * GetScores, and GetScoresCompleted leads to the list. The loading view shows during requests and
 * is closed or set to failed at the end.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankingPanelController : MonoBehaviour
{
    public FacebookLoginPanelController facebookLoginPanelController;
    public LoadingViewController loadingViewController;
    public RankingItemListController rankingItemListController;
    public RankingDetailsPanelController rankingDetailsPanelController;

    public ScoreInfo currentUserScoreInfo { get; private set; }

    public List<ScoreInfo> testScores;

    /// <summary>
    /// Editor context-menu helper that builds 100 entries, with ranks 1 to 100, scores 1000 down to
    /// 901, and userIds "0" to "99".
    /// </summary>
    [ContextMenu("GenerateTestScores")]
    private void GenerateTestScores()
    {
        testScores = new List<ScoreInfo>();

        for (int i = 0; i < 100; i++)
        {
            ScoreInfo s = new ScoreInfo();
            s.rank = i + 1;
            s.score = 1000 - i;
            s.userId = i.ToString();
            s.userName = "Player " + i;
            testScores.Add(s);
        }
    }

    private void Awake()
    {
        FacebookGameServicesManager.PostScoreCompletedEvent += OnPostScoreCompleted;
        FacebookGameServicesManager.GetScoresCompletedEvent += OnGetScoresCompleted;

        facebookLoginPanelController.LoginCompletedEvent += OnFacebookLoginCompleted;
    }

    private void OnEnable()
    {
        // Awake has already subscribed, so handlers are removed before being added; this keeps
        // exactly one subscription per event after a disable and re-enable.
        FacebookGameServicesManager.PostScoreCompletedEvent -= OnPostScoreCompleted;
        FacebookGameServicesManager.GetScoresCompletedEvent -= OnGetScoresCompleted;
        FacebookGameServicesManager.PostScoreCompletedEvent += OnPostScoreCompleted;
        FacebookGameServicesManager.GetScoresCompletedEvent += OnGetScoresCompleted;
    }

    private void Start()
    {
        // If the login has to be skipped, start posting/getting score after the loading view
        if(facebookLoginPanelController.skipLogin)
        {
            PostScore();
        }
    }

    private void OnDisable()
    {
        FacebookGameServicesManager.PostScoreCompletedEvent -= OnPostScoreCompleted;
        FacebookGameServicesManager.GetScoresCompletedEvent -= OnGetScoresCompleted;
    }

    private void PostScore()
    {
        // Posts the total of completed level scores to the AllLevels board; its completion event
        // leads on to GetScores.
        FacebookGameServicesManager.PostScore(GameDataManager.gameData.GetCompletedGameLevelScoreTotal(), LeaderboardType.AllLevels);
        loadingViewController.Show();
        loadingViewController.ChangeState(LoadingViewController.State.Loading);
    }

    public void GetScores()
    {
        FacebookGameServicesManager.GetScores(LeaderboardType.AllLevels);
        loadingViewController.Show();
        loadingViewController.ChangeState(LoadingViewController.State.Loading);
    }

    private void OnFacebookLoginCompleted()
    {
        if(facebookLoginPanelController.skipLogin)
        {
            // Do not handle the event if this panel should skip login.
            // Because the logic of posting and getting score is handled right after this panel's showing.
            return;
        }

        PostScore();
    }

    private void OnPostScoreCompleted(bool result)
    {
        // Even if posting score failed,
        // still try to get the current user's score and the top scores

        GetScores();
    }

    private void OnGetScoresCompleted(List<ScoreInfo> scoreInfoList)
    {
        if (scoreInfoList == null)
        {
            // Failed to retrieve score data
            loadingViewController.ChangeState(LoadingViewController.State.LoadingFailed);
        }
        else
        {
            // Succeeded
            currentUserScoreInfo = null;

            // The loop does not stop at a match, so if the id appears more than once, the last
            // entry is kept.
            string currentUserId = FacebookGameServicesManager.GetUserId();

            for (int i = 0; i < scoreInfoList.Count; i++)
            {
                if(scoreInfoList[i].userId == currentUserId)
                {
                    currentUserScoreInfo = scoreInfoList[i];
                }
            }

            // The details panel is shown only when the current user is among the results.
            if (currentUserScoreInfo != null)
            {
                rankingDetailsPanelController.Show();
                rankingDetailsPanelController.UpdateDetails(currentUserScoreInfo);
            }

            // The list is filled before the loading view is set to Loaded and closed.
            rankingItemListController.Initialize(scoreInfoList);
            loadingViewController.ChangeState(LoadingViewController.State.Loaded);
            loadingViewController.Close();
        }
    }

    public void SelectCurrentUserScore()
    {
        // If the user's entry lies beyond the list's maxItemCount, it has no item, so IndexOf
        // returns -1 and both calls do nothing.
        if (currentUserScoreInfo == null) return;

        rankingItemListController.SelectListItem(currentUserScoreInfo);
        rankingItemListController.ScrollToItem(currentUserScoreInfo);
    }
}
