/*
 * Drives a panel that downloads a queue of game bundles one after another through the
 * GameBundleManager singleton. ShowWithPrompt builds the queue from bundles that have a compatible
 * download, then opens either a prompt or an unavailable panel. StartDownload requests the bundle
 * at the current index, and each manager completion moves the index on until the last bundle; then
 * the completed panel shows and AllDownloadCompletedEvent fires. Manager events are bound only
 * while the view is active, and every state change shows exactly one of six panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AssetBundleDownloadPanelController : UIViewSingleton<AssetBundleDownloadPanelController>
{
	public event Action									DownloadCancelledEvent;
	public event Action									AllDownloadCompletedEvent;
	public event Action									DownloadAcceptedEvent;

	public GameObject									downloadPromptPanel;
	public GameObject									downloadUnavailablePanel;
	public GameObject									downloadingPanel;
	public GameObject									downloadFailedPanel;
	public GameObject									downloadCompletedPanel;
	public GameObject									downloadCancelledPanel;
	public ProgressMeter								downloadProgressMeter;
	public Text											textPromptMessage;
	public Text											textCurrentDownloadBundle;

	public State										currentState
	{
		get;
		private set;
	}

	/// <summary>
	/// Position in downloadBundleInfoList of the bundle being downloaded. It is reset to 0 by
	/// ShowWithPrompt and advanced only when a download completes.
	/// </summary>
	private int											currentDownloadBundleInfoIndex;
	private List<GameBundleInfo>						downloadBundleInfoList;

	/// <summary>
	/// Returns null instead of throwing when no queue has been built or the index is outside it.
	/// </summary>
	private GameBundleInfo								currentDownloadBundleInfo
	{
		get
		{
			// We haven't set the download bundle list, for whatever reasons
			if(downloadBundleInfoList == null)
				return null;

			// Index is out of range
			if(currentDownloadBundleInfoIndex < 0 || currentDownloadBundleInfoIndex >= downloadBundleInfoList.Count)
				return null;

			return downloadBundleInfoList[currentDownloadBundleInfoIndex];
		}
	}

	private void Update()
	{
		if(currentState == State.Downloading)
		{
			// Progress is copied into the meter every frame, but only while downloading.
			downloadProgressMeter.progress = Singleton<GameBundleManager>.instance.currentDownloadProgress;
		}
	}

	protected override void ActivateView()
	{
		// Bound here and removed in DeactivateView, so completion or failure events raised while
		// the panel is inactive go unhandled.
		base.ActivateView();

		// Bind events
		Singleton<GameBundleManager>.instance.BundleDownloadCompletedEvent	+= OnDownloadCompleted;
		Singleton<GameBundleManager>.instance.BundleDownloadFailedEvent		+= OnDownloadFailed;
	}

	protected override void DeactivateView()
	{
		base.DeactivateView();

		// Unbind events
		Singleton<GameBundleManager>.instance.BundleDownloadCompletedEvent	-= OnDownloadCompleted;
		Singleton<GameBundleManager>.instance.BundleDownloadFailedEvent		-= OnDownloadFailed;
	}

	public void ShowWithPrompt(string message, params GameBundleInfo[] bundleInfoList)
	{
		downloadBundleInfoList = new List<GameBundleInfo>();
		currentDownloadBundleInfoIndex = 0;

		for(int i=0; i<bundleInfoList.Length; i++)
		{
			// Bundles without a compatible download are dropped, so the queue can be shorter than
			// the argument, or empty.
			if(bundleInfoList[i].hasCompatibleDownload)
				downloadBundleInfoList.Add(bundleInfoList[i]);
		}

		if(downloadBundleInfoList.Count == 0)
		{
			ChangeState(State.DownloadUnavailable);
		}
		else
		{
			textPromptMessage.text = message;

			ChangeState(State.DownloadPrompt);
		}

		Show();
	}

	public void StartDownload()
	{
		// Does nothing until ShowWithPrompt has built a non-empty queue.
		if(downloadBundleInfoList == null || downloadBundleInfoList.Count == 0)
			return;

		ChangeState(State.Downloading);

		// Prepare progress meter state
		downloadProgressMeter.progress = 0f;

		// Mention the file to be downloaded
		textCurrentDownloadBundle.text = currentDownloadBundleInfo.title;

		// On a retry after a failure the index is unchanged, so the failed bundle is requested
		// again and the earlier completed ones are not.
		Singleton<GameBundleManager>.instance.StartDownloadBundle(currentDownloadBundleInfo);
	}

	public void DeclineDownload()
	{
		Close();
	}

	public void AcceptDownload()
	{
		if(DownloadAcceptedEvent != null)
			DownloadAcceptedEvent();

		StartDownload();
	}

	public void CancelDownload()
	{
		// From this point the Downloading guards in OnDownloadCompleted and OnDownloadFailed
		// ignore any manager event that arrives.
		ChangeState(State.DownloadCancelled);

		Singleton<GameBundleManager>.instance.StopBundleDownload();

		Close();

		OnDownloadCancelled();
	}

	public void RetryDownload()
	{
		StartDownload();
	}

	public void CompleteDownload()
	{
		Close();
	}

	private void OnDownloadCancelled()
	{
		if(DownloadCancelledEvent != null)
			DownloadCancelledEvent();
	}

	private void ChangeState(State state)
	{
		currentState = state;

		// Every panel is hidden first, so exactly one is visible after the switch.
		downloadPromptPanel.SetActive(false);
		downloadUnavailablePanel.SetActive(false);
		downloadingPanel.SetActive(false);
		downloadFailedPanel.SetActive(false);
		downloadCompletedPanel.SetActive(false);
		downloadCancelledPanel.SetActive(false);

		switch(currentState)
		{
			case State.DownloadPrompt				: downloadPromptPanel.SetActive(true); break;
			case State.DownloadUnavailable			: downloadUnavailablePanel.SetActive(true); break;
			case State.Downloading					: downloadingPanel.SetActive(true); break;
			case State.DownloadFailed				: downloadFailedPanel.SetActive(true); break;
			case State.DownloadCompleted			: downloadCompletedPanel.SetActive(true); break;
			case State.DownloadCancelled			: downloadCancelledPanel.SetActive(true); break;
		}
	}

	private void OnDownloadCompleted()
	{
		// Events outside the Downloading state, such as after a cancel, are ignored.
		if(currentState != State.Downloading)
			return;

		// This is the last bundle in the queue
		if(currentDownloadBundleInfoIndex == downloadBundleInfoList.Count-1)
		{
			OnAllDownloadCompleted();
		}
		else
		{
			// With three queued bundles, completions at indices 0 and 1 start the next bundle, and
			// the completion at index 2 ends the queue.
			currentDownloadBundleInfoIndex++;

			StartDownload();
		}
	}

	private void OnDownloadFailed()
	{
		if(currentState != State.Downloading)
			return;

		ChangeState(State.DownloadFailed);
	}

	private void OnAllDownloadCompleted()
	{
		ChangeState(State.DownloadCompleted);

		if(AllDownloadCompletedEvent != null)
			AllDownloadCompletedEvent();
	}

	/// <summary>
	/// Each value maps to one panel in ChangeState.
	/// </summary>
	public enum State
	{
		DownloadPrompt,
		DownloadUnavailable,
		Downloading,
		DownloadFailed,
		DownloadCompleted,
		DownloadCancelled
	}
}
