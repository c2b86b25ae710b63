/*
 * Loads save data from the cloud when the scene starts, then moves to level selection. Start shows
 * the loading view, waits out any scene transition and the initial delay, then subscribes and
 * requests the load. On success it uses the cloud data if there is any, otherwise the local data;
 * on failure the failed state stays on screen. CancelAndProceed loads the local data and leaves
 * without waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CloudSyncPanelController : MonoBehaviour 
{
	public LoadingViewController loadingViewController;
	public float initialDelay = 1f;

	private IEnumerator Start()
	{
		loadingViewController.Show();
		loadingViewController.ChangeState(LoadingViewController.State.Loading);

		while (GameSceneManager.IsTransitioning())
		{
			yield return null;
		}
		yield return new WaitForSeconds(initialDelay);
		
		// The handler is subscribed before the load request so the result event is not missed.
		GameDataCloudSyncManager.controller.GameDataLoadedEvent += OnGameDataLoaded;
		LoadGameData();
	}

	private void OnDestroy()
	{
		if (GameDataCloudSyncManager.controller != null)
		{
			GameDataCloudSyncManager.controller.GameDataLoadedEvent -= OnGameDataLoaded;
		}
	}

	public void LoadGameData()
	{
		loadingViewController.Show();
		loadingViewController.ChangeState(LoadingViewController.State.Loading);

		GameDataCloudSyncManager.controller.LoadGameData();
	}	

	private void OnGameDataLoaded(bool result, IGameData gameData)
	{
		if (result)
		{
			loadingViewController.ChangeState(LoadingViewController.State.Normal);

			Debug.Log("Cloud save data existed: " + (gameData != null));
			if (gameData != null)
			{
				// The "as" cast yields null if the loaded data is not a GameData.
				GameDataManager.LoadGameData(gameData as GameData);
			}
			else
			{
				GameDataManager.Load();
			}
			
			Proceed();
		}
		else
		{
			loadingViewController.ChangeState(LoadingViewController.State.Failed);
		}
	}

	private void Proceed()
	{
		GameSceneManager.GoToScene("LevelSelection", false);
	}

	public void CancelAndProceed()
	{
		GameDataManager.Load();
		Proceed();
	}
}
