/*
 * Queues achievement-completed notifications and shows them one banner at a time, in arrival
 * order. A single coroutine drains the queue and waits for each banner to close before showing the
 * next, and isShowingBanner stops a second coroutine from starting. Pressing L raises a completion
 * for testing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementUIManager : MonoBehaviour 
{
	public AchievementBannerController achievementBannerController;

	private List<AchievementId> pendingCompletedAchievementIds = new List<AchievementId>();
	private bool isShowingBanner;

	private void Awake()
	{
		AchievementManager.AchievementCompletedEvent += OnAchievementCompleted;
	}

	private void OnDestroy()
	{
		AchievementManager.AchievementCompletedEvent -= OnAchievementCompleted;
	}

	private void OnAchievementCompleted(AchievementId id)
	{
		pendingCompletedAchievementIds.Add(id);
		// An id added while a banner is showing is picked up by the loop that is already running.
		if (!isShowingBanner)
		{
			StartCoroutine(ShowCompletedAchievementBanner());
		}
	}

	private IEnumerator ShowCompletedAchievementBanner()
	{
		isShowingBanner = true;
		while (pendingCompletedAchievementIds.Count > 0)
		{
			AchievementId id = pendingCompletedAchievementIds[0];
			pendingCompletedAchievementIds.RemoveAt(0);

			achievementBannerController.Show(id);
			yield return StartCoroutine(achievementBannerController.WaitForClosed());
		}
		isShowingBanner = false;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.L))
		{
			AchievementManager.OnAchievementCompleted(AchievementId.CompleteLevels_Easy);
		}
	}
}
