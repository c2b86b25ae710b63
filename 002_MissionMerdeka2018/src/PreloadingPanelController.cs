/*
 * Drives the preloading step that follows the download of the game bundle dataset and ends by
 * loading the Splash scene. A failed dataset download asks whether to retry: a retry restarts the
 * download and waits for the same events again, while declining starts the game. A completed
 * download compares the build version with the dataset version, offers the app store when an
 * update is indicated, and then checks for downloadable bundles. Declining a retry, having nothing
 * to download, or closing the download panel all lead to StartGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PreloadingPanelController : MonoBehaviour
{
    private const string KeyShouldCheckDownloadableBundles = "ShouldCheckBundleUpdates";

    [TextArea]
    public string promptConnectionRetryMessage;

    [TextArea]
    public string promptGameUpdateMessage;

    [TextArea]
    public string promptDownloadUpdateMessageFormat;

    /// <summary>
    /// Handlers are added in Awake and removed in OnDestroy; the null check there handles the
    /// manager instance already being gone.
    /// </summary>
    private void Awake()
    {
        Singleton<GameBundleManager>.instance.GameBundleDatasetDownloadCompletedEvent += OnGameBundleDatasetDownloadCompleted;
        Singleton<GameBundleManager>.instance.GameBundleDatasetDownloadFailedEvent += OnGameBundleDatasetDownloadFailed;
    }

    private void OnDestroy()
    {
        if (Singleton<GameBundleManager>.instance != null)
        {
            Singleton<GameBundleManager>.instance.GameBundleDatasetDownloadCompletedEvent -= OnGameBundleDatasetDownloadCompleted;
            Singleton<GameBundleManager>.instance.GameBundleDatasetDownloadFailedEvent -= OnGameBundleDatasetDownloadFailed;
        }
    }

    private void OnGameBundleDatasetDownloadCompleted()
    {
        CheckGameUpdate();
    }

    private void OnGameBundleDatasetDownloadFailed()
    {
        StartCoroutine(PromptToRetryDownloadGameBundleDataset());
    }

    private IEnumerator PromptToRetryDownloadGameBundleDataset()
    {
        // Defaults to OK, so only an explicit Yes starts a retry.
        MessageBoxResult selectedResult = MessageBoxResult.OK;
        
        MessageBox.instance.Show(promptConnectionRetryMessage, MessageBoxButtons.YesNo, result =>
        {
            selectedResult = result;
        });

        yield return StartCoroutine(MessageBox.instance.WaitForClosed());

        if (selectedResult == MessageBoxResult.Yes)
        {
            // The download runs on GameBundleManager, so its result comes back through the
            // completed or failed event and re-enters this flow.
            Singleton<GameBundleManager>.instance.StartCoroutine(Singleton<GameBundleManager>.instance.DownloadGameBundleDataset());
        }
        else
        {
            StartGame();
        }
    }

    private void CheckGameUpdate()
    {
        string buildVersion = ApplicationInfo.version;
        string datasetVersion = GameBundleManager.downloadedGameBundleDataset.version;
        // Only a negative comparison of build version against dataset version leads to the update
        // prompt; zero or positive goes straight to the bundle check.
        if (GameBundleUtility.CompareVersion(buildVersion, datasetVersion) < 0)
        {
            StartCoroutine(PromptForGameUpdate());
        }
        else
        {
            CheckDownloadableBundles();
        }
    }

    private IEnumerator PromptForGameUpdate()
    {
        MessageBoxResult selectedResult = MessageBoxResult.OK;
        
        MessageBox.instance.Show(promptGameUpdateMessage, MessageBoxButtons.YesNo, result =>
        {
            selectedResult = result;
        });

        yield return StartCoroutine(MessageBox.instance.WaitForClosed());

        // Both accepting and declining the update continue to the bundle check.
        if (selectedResult == MessageBoxResult.Yes)
        {
            ApplicationInfo.GoToAppStoreLink();
        }

        CheckDownloadableBundles();
    }

    /// <summary>
    /// The flag defaults to false, so on the first launch only the flag is set and the check is
    /// skipped; later launches look for downloadable bundles.
    /// </summary>
    private bool ShouldCheckDownloadableBundles()
    {
        return PlayerPrefsExtensions.Get<bool>(KeyShouldCheckDownloadableBundles, false);
    }

    private void EnableCheckDownloadableBundles()
    {
        PlayerPrefsExtensions.Set<bool>(KeyShouldCheckDownloadableBundles, true);
    }

    private void CheckDownloadableBundles()
    {
        if (!ShouldCheckDownloadableBundles())
        {
            EnableCheckDownloadableBundles();

            StartGame();

            return;
        }

        List<GameBundleInfo> downloadableBundleInfoList = GameBundleManager.GetDownloadableBundleInfo();
        // A null list and an empty list both mean there is nothing to download.
        if (downloadableBundleInfoList == null || downloadableBundleInfoList.Count == 0)
        {
            StartGame();
        }
        else
        {
            StartCoroutine(PromptToDownloadBundles(downloadableBundleInfoList));
        }
    }

    private IEnumerator PromptToDownloadBundles(List<GameBundleInfo> downloadableBundleInfoList)
    {
        // Sizes are summed as a long; bundles of 1,500,000 and 2,500,000 bytes give 4,000,000,
        // which BytesToString formats for the prompt.
        long totalSize = 0;
        for (int i = 0; i < downloadableBundleInfoList.Count; i ++)
        {
            totalSize = totalSize + downloadableBundleInfoList[i].size;
        }

        string message = string.Format(promptDownloadUpdateMessageFormat, GameBundleUtility.BytesToString(totalSize));
        UIViewSingleton<AssetBundleDownloadPanelController>.instance.ShowWithPrompt(message, downloadableBundleInfoList.ToArray());

        // The game starts only after the download panel closes, whatever the player chose in it.
        yield return StartCoroutine(UIViewSingleton<AssetBundleDownloadPanelController>.instance.WaitForClosed());

        StartGame();
    }

    private void StartGame()
    {
        GameSceneManager.GoToScene("Splash",false);
    }
}
