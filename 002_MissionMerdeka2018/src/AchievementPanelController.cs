/*
 * Drives the achievement panel. After login it fetches the user's achievements, posts any
 * unpublished ones, then fills the list and closes the loading view. With login skipped, Start
 * goes straight to filling the list. Posts are counted through a completion event for each
 * achievement, and the list appears once the count reaches the number of unpublished achievements.
 * Selecting a row forwards it to the details panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanelController : MonoBehaviour 
{
	public FacebookLoginPanelController facebookLoginPanelController;
	public AchievementItemListController achievementItemListController;
	public AchievementDetailsPanelController achievementDetailsPanelController;
	public LoadingViewController loadingViewController;

	private int publishedUserAchievementCount;
	private List<FacebookAchievement> unpublishedUserAchievements;

	private void Awake()
	{
		// These two handlers are attached in Awake and never removed here, unlike the static
		// service events, which are tied to OnEnable and OnDisable.
		facebookLoginPanelController.LoginCompletedEvent += OnFacebookLoginCompleted;
		achievementItemListController.ListItemSelectedEvent += OnListItemSelected;  
	}

	private void Start()
	{
		if (facebookLoginPanelController.skipLogin)
		{
			// With login skipped, nothing is fetched or posted, and the list is built straight
			// from the local achievement data.
			OnPostUnpublishedUserAchievementsCompleted();					
			return;
		}
	}

	private void OnEnable()
	{
		FacebookGameServicesManager.PostUserAchievementCompletedEvent += OnPostUserAchievementCompleted;
		FacebookGameServicesManager.GetUserAchievementsCompletedEvent += OnGetUserAchievementsCompleted;
	}

	/// <summary>
	/// Handlers are removed on disable and added in OnEnable, so they are added back when the panel
	/// is enabled again.
	/// </summary>
	private void OnDisable()
	{
		FacebookGameServicesManager.PostUserAchievementCompletedEvent -= OnPostUserAchievementCompleted;
		FacebookGameServicesManager.GetUserAchievementsCompletedEvent -= OnGetUserAchievementsCompleted;
	}

	private void OnFacebookLoginCompleted()
	{
		if (facebookLoginPanelController.skipLogin)
		{
			return;
		}

		GetUserAchievements();
	}

	public void GetUserAchievements()
	{
		FacebookGameServicesManager.GetUserAchievements();

		loadingViewController.Show();
		loadingViewController.ChangeState(LoadingViewController.State.Loading);
	}

	private void OnGetUserAchievementsCompleted(List<FacebookAchievement> userAchievements)
	{
		// Only null counts as failure; an empty list still goes on to posting, which reads its own
		// list of unpublished achievements.
		if (userAchievements != null)
		{
			PostUnpublishedUserAchievements();
		}
		else
		{
			loadingViewController.ChangeState(LoadingViewController.State.Failed);
		}
	}

	private void PostUnpublishedUserAchievements()
	{
		unpublishedUserAchievements = FacebookGameServicesManager.GetUnpublishedUserAchievements();
		// With nothing to post, the list is shown at once, because no post events will arrive to
		// trigger it.
		if (unpublishedUserAchievements == null || unpublishedUserAchievements.Count == 0)
		{
			OnPostUnpublishedUserAchievementsCompleted();
			return;
		}

		// The counter is reset before posting so counts from an earlier batch don't carry over.
		publishedUserAchievementCount = 0;

		foreach (FacebookAchievement userAchievement in unpublishedUserAchievements)
		{
			FacebookGameServicesManager.PostUserAchievement(userAchievement.id);
			Debug.Log("Post unpublished achievement: " + userAchievement.id);
		}
	}

	private void OnPostUserAchievementCompleted(bool result, string id)
	{
		// Post results that arrive when no unpublished batch is pending are ignored.
		if (unpublishedUserAchievements == null || unpublishedUserAchievements.Count == 0)
		{
			return;
		}

		if (result)
		{
			FacebookGameServicesManager.AddPublishedUserAchievement(id);
			Debug.Log("Successfully posting unpublished achievement: " + id);
		}
		else
		{
			Debug.Log("Failed posting unpublished achievement: " + id);
		}

		// Failed posts are counted too. With 3 unpublished achievements, 2 successes and 1 failure
		// still bring the count to 3 and show the list.
		++publishedUserAchievementCount;
		if (publishedUserAchievementCount >= unpublishedUserAchievements.Count)
		{
			OnPostUnpublishedUserAchievementsCompleted();
		}
	}

	private void OnPostUnpublishedUserAchievementsCompleted()
	{
		achievementItemListController.Initialize(AchievementManager.achievementDataList);
		loadingViewController.ChangeState(LoadingViewController.State.Normal);
		loadingViewController.Close();
	}

	private void OnListItemSelected(AchievementListItem listItem)
	{
		achievementDetailsPanelController.UpdateDetails(listItem);
	}
}
