/*
 * Runs the game update screen. It waits for GameBundleManager to finish initializing, downloads
 * the bundle dataset, then either shows a failure panel or fills the item list from the dataset.
 * Selecting an item updates the details panel, the incompatibility notice and the single download
 * button. Download requests go to AssetBundleDownloadPanelController with a formatted prompt, and
 * its completed or cancelled events refresh the list contents, the current selection and the
 * download-all button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUpdatePanelController : MonoBehaviour
{
	public enum UpdateLoadingState
	{
		Loading,
		Failed,
		Loaded
	}

	public AssetBundleDownloadPanelController	assetBundleDownloadPanelController;

	public GameObject		updateLoadingPanel;
	public GameObject		updateLoadingProcessingPanel;
	public GameObject		updateLoadingFailedPanel;

	public GameUpdateItemListController	gameUpdateItemListController;
	public GameUpdateItemDetailsPanelController	detailsPanelController;
	public GameObject		incompatibleInfoPanel;
	public Button			buttonDownload;
	public Button			buttonDownloadAll;

	[TextArea]
	public string			promptDownloadMessageFormat;
	[TextArea]
	public string			promptDownloadAllMessageFormat;

	/// <summary>
	/// Each state sets all three loading panels: Loading shows the processing panel, Failed shows
	/// the failure panel, and Loaded hides the whole loading overlay.
	/// </summary>
	public UpdateLoadingState updateLoadingState
	{
		get { return _updateLoadingState; }
		set
		{
			_updateLoadingState = value;

			if(_updateLoadingState == UpdateLoadingState.Loading)
			{
				updateLoadingPanel.SetActive(true);
				updateLoadingProcessingPanel.SetActive(true);
				updateLoadingFailedPanel.SetActive(false);
			}
			else if(_updateLoadingState == UpdateLoadingState.Failed)
			{
				updateLoadingPanel.SetActive(true);
				updateLoadingProcessingPanel.SetActive(false);
				updateLoadingFailedPanel.SetActive(true);
			}
			else if(_updateLoadingState == UpdateLoadingState.Loaded)
			{
				updateLoadingPanel.SetActive(false);
				updateLoadingProcessingPanel.SetActive(false);
				updateLoadingFailedPanel.SetActive(false);
			}
		}
	}

	private UpdateLoadingState _updateLoadingState;

	private void Start()
	{
		gameUpdateItemListController.ListItemSelectedEvent += OnListItemSelected;

		assetBundleDownloadPanelController.DownloadCancelledEvent	+= OnUpdateDownloadCancelled;
		assetBundleDownloadPanelController.AllDownloadCompletedEvent	+= OnUpdateDownloadCompleted;

		// Both buttons stay disabled until a dataset has loaded and an item has been selected.
		buttonDownload.interactable		= false;
		buttonDownloadAll.interactable	= false;

		StartCoroutine(LoadUpdate());
	}

	private IEnumerator LoadUpdate()
	{
		updateLoadingState	= UpdateLoadingState.Loading;

		// Polls once per frame until the manager finishes initializing, then waits for the dataset
		// download coroutine to end.
		while(Singleton<GameBundleManager>.instance.isInitializing)
		{
			yield return null;
		}

		yield return StartCoroutine(Singleton<GameBundleManager>.instance.DownloadGameBundleDataset());

		// A null dataset after the download counts as failure; ReloadUpdate runs the whole
		// sequence again.
		if(GameBundleManager.downloadedGameBundleDataset == null)
		{
			updateLoadingState	= UpdateLoadingState.Failed;
		}
		else
		{
			updateLoadingState	= UpdateLoadingState.Loaded;
			OnUpdateLoaded();
		}
	}

	private void OnUpdateLoaded()
	{
		// Fetch game bundle info list
		GameBundleInfo[] gameBundleInfoList = GameBundleManager.downloadedGameBundleDataset.bundleInfoList;
		gameUpdateItemListController.Initialize(gameBundleInfoList);

		ToggleButtonDownloadAll();
	}

	/// <summary>
	/// Stops at the first bundle that should be downloaded. Unlike DownloadAllUpdates, it does not
	/// check for a compatible download.
	/// </summary>
	private void ToggleButtonDownloadAll()
	{
		// Fetch game bundle info list
		GameBundleInfo[] gameBundleInfoList = GameBundleManager.downloadedGameBundleDataset.bundleInfoList;

		bool hasNamesToDownload = false;

		for(int i=0; i<gameBundleInfoList.Length; i++)
		{
			if(gameBundleInfoList[i].shouldDownload)
			{
				hasNamesToDownload = true;
				break;
			}
		}

		buttonDownloadAll.interactable = hasNamesToDownload;
	}

	public void ReloadUpdate()
	{
		// Reload all.
		StartCoroutine(LoadUpdate());
	}

	public void DownloadSelectedUpdate()
	{
		GameBundleInfo	gameBundleInfo = detailsPanelController.selectedGameUpdateListItem.gameBundleInfo;

		// The format receives the title as {0} and the formatted size as {1}.
		string message = string.Format(promptDownloadMessageFormat, gameBundleInfo.title, gameBundleInfo.formattedSize);

		assetBundleDownloadPanelController.ShowWithPrompt(message, gameBundleInfo);
	}

	public void DownloadAllUpdates()
	{
		List<GameBundleInfo>	updatesToDownload = new List<GameBundleInfo>();
		// Sizes are summed in a long, counting only bundles that should be downloaded and have a
		// compatible download. For example, bundles of 3,000,000 and 1,500,000 bytes total
		// 4,500,000 before BytesToString formats the sum.
		long totalSizeInBytes = 0;

		for(int i=0; i<gameUpdateItemListController.listItems.Count; i++)
		{
			GameBundleInfo gameBundleInfo = gameUpdateItemListController.listItems[i].gameBundleInfo;

			if(gameBundleInfo.shouldDownload && gameBundleInfo.hasCompatibleDownload)
			{
				updatesToDownload.Add(gameBundleInfo);
				totalSizeInBytes += gameBundleInfo.size;
			}
		}

		string totalSizeFormatted = GameBundleUtility.BytesToString(totalSizeInBytes);
		string message = string.Format(promptDownloadAllMessageFormat, totalSizeFormatted);

		// If no bundle qualifies, an empty array reaches ShowWithPrompt, which then shows its
		// unavailable panel.
		assetBundleDownloadPanelController.ShowWithPrompt(message, updatesToDownload.ToArray());
	}

	private void Refresh()
	{
		gameUpdateItemListController.UpdateList();
		// Re-applies the current selection so the details and the download button match the
		// bundle's new state.
		OnListItemSelected(gameUpdateItemListController.selectedListItem);

		ToggleButtonDownloadAll();
	}

	private void OnUpdateDownloadCompleted()
	{
		Refresh();
	}

	private void OnUpdateDownloadCancelled()
	{
		Refresh();
	}

	private void OnListItemSelected(GameUpdateListItem listItem)
	{
		detailsPanelController.UpdateDetails(listItem);

		incompatibleInfoPanel.SetActive(!listItem.gameBundleInfo.isCompatibleWithCurrentApp);

		// The button is enabled whenever the bundle should be downloaded, even without a
		// compatible download. In that case ShowWithPrompt drops the bundle and shows its
		// unavailable panel.
		buttonDownload.interactable = listItem.gameBundleInfo.shouldDownload;
	}
}
