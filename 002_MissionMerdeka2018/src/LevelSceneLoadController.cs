/*
 * Decides whether a story or ranked level can start now or first needs its asset bundle, and
 * raises LevelSceneReadyToLoadEvent rather than loading the scene itself. When a bundle is
 * missing, stale or has an update, ProcessLevelSceneLoad subscribes to the shared download panel
 * and shows a prompt; OnSceneLoaded creates that panel after scene loads. The panel's accept and
 * close events then send the player to the GameUpdate scene or raise the ready event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSceneLoadController : Singleton<LevelSceneLoadController>
{
	#region Inspector Variables
	// Prefabs
	public AssetBundleDownloadPanelController assetBundleDownloadPanelControllerPrefab;
	
	// Prompts
	[TextArea]
	public string promptManageBundleMessage;
	[TextArea]
	public string promptDownloadBundleMessageFormat;
	[TextArea]
	public string promptDownloadNewUpdateMessageFormat;
	#endregion
	
	#region Events
	public event System.Action LevelSceneReadyToLoadEvent;
	#endregion
	
	#region Member Variables
	/// <summary>
	/// Kept from the latest ProcessLevelSceneLoad call for the panel handlers, which read them
	/// after the prompt.
	/// </summary>
	private LevelSceneLoadInfo levelSceneLoadInfo;
	private bool unableToLoadSceneOrDownloadBundle;
	#endregion
	
	#region Unity Methods
	private void Awake()
	{
		// A duplicate is destroyed before it subscribes, so only the surviving instance
		// unsubscribes in OnDestroy.
		if(Singleton<LevelSceneLoadController>.instance != null && Singleton<LevelSceneLoadController>.instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		// Subscribe events
		SceneManager.sceneLoaded += OnSceneLoaded;
	}
	
	private void OnDestroy()
	{
		if(this == Singleton<LevelSceneLoadController>.instance)
		{
			// Unsubscribe events
			SceneManager.sceneLoaded -= OnSceneLoaded;
		}
	}
	
	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		// Instantiate UI components if not instantiated yet
		if(UIViewSingleton<AssetBundleDownloadPanelController>.instance == null && Singleton<GameUIManager>.instance != null)
		{
			// ProcessLevelSceneLoad reaches the panel through UIViewSingleton, so the panel must
			// exist before a level is requested.
			AssetBundleDownloadPanelController assetBundleDownloadPanelController = Instantiate(assetBundleDownloadPanelControllerPrefab);
			Singleton<GameUIManager>.instance.AddToCanvas(assetBundleDownloadPanelController.transform);
		}
	}
	#endregion
	
	#region Methods
	public void ProcessLevelSceneLoad(int level, LevelSceneType levelSceneType)
	{
		if(levelSceneType == LevelSceneType.StoryMission && LevelInfoManager.IsLevelEnabledInBuild(level))
		{
			OnLevelSceneReadyToLoad();
			return;
		}
		
		if(levelSceneType == LevelSceneType.RankMission && RankedMissionInfoManager.IsLevelEnabledInBuild(level))
		{
			OnLevelSceneReadyToLoad();
			return;
		}
		
		// Check state
		levelSceneLoadInfo = GameBundleManager.GetLevelSceneLoadInfo(level, levelSceneType);
		// A loaded bundle still gets a prompt when shouldDownloadSceneBundle flags a newer
		// download.
		if(levelSceneLoadInfo.state == LevelSceneLoadState.EnabledInBuild || (levelSceneLoadInfo.state == LevelSceneLoadState.BundleLoaded && !levelSceneLoadInfo.shouldDownloadSceneBundle))
		{
			OnLevelSceneReadyToLoad();
			return;
		}
		
		// Subscribe
		UIViewSingleton<AssetBundleDownloadPanelController>.instance.DownloadAcceptedEvent += OnAssetBundleDownloadAccepted;
		UIViewSingleton<AssetBundleDownloadPanelController>.instance.ViewClosedEvent += OnAssetBundleDownloadPanelClosed;
		
		// Check whether we can download, update or load the level scene bundle
		unableToLoadSceneOrDownloadBundle = false;
		// If there is nothing to download and the bundle is not loaded or is outdated, only the
		// manage-bundles prompt is left.
		if(levelSceneLoadInfo.downloadedBundleInfo == null || !levelSceneLoadInfo.downloadedBundleInfo.shouldDownload)
		{
			if(levelSceneLoadInfo.state == LevelSceneLoadState.BundleNotLoaded || levelSceneLoadInfo.state == LevelSceneLoadState.BundleOutdated)
			{
				unableToLoadSceneOrDownloadBundle = true;
			}
		}
		
		// Prompt to either manage bundles or download bundle
		if(unableToLoadSceneOrDownloadBundle)
		{
			UIViewSingleton<AssetBundleDownloadPanelController>.instance.ShowWithPrompt(promptManageBundleMessage);
		}
		else
		{
			string promptFormat = null;
			if(GameBundleManager.IsCached(levelSceneLoadInfo.downloadedBundleInfo.name) && levelSceneLoadInfo.downloadedBundleInfo.isNewVersion)
			{
				promptFormat = promptDownloadNewUpdateMessageFormat;
			}
			else
			{
				promptFormat = promptDownloadBundleMessageFormat;
			}
			
			// {0} takes the size text, e.g. "Download {0}?" with "12 MB" gives "Download 12 MB?".
			string prompt = string.Format(promptFormat, 
				levelSceneLoadInfo.downloadedBundleInfo.formattedSize);
			UIViewSingleton<AssetBundleDownloadPanelController>.instance.ShowWithPrompt(prompt, levelSceneLoadInfo.downloadedBundleInfo);
		}
	}
	#endregion

	#region Utility Methods
	private void OnAssetBundleDownloadAccepted()
	{
		// In the download case the close subscription stays, so closing the panel after the
		// download decides whether the level starts. In the manage case it is dropped, so leaving
		// for GameUpdate starts nothing.
		UIViewSingleton<AssetBundleDownloadPanelController>.instance.DownloadAcceptedEvent -= OnAssetBundleDownloadAccepted;
		
		// Close panel if user decided to manage bundles
		if(unableToLoadSceneOrDownloadBundle)
		{
			UIViewSingleton<AssetBundleDownloadPanelController>.instance.ViewClosedEvent -= OnAssetBundleDownloadPanelClosed;
			
			GameSceneManager.GoToScene("GameUpdate", false);
		}
	}
	
	private void OnAssetBundleDownloadPanelClosed()
	{
		UIViewSingleton<AssetBundleDownloadPanelController>.instance.DownloadAcceptedEvent -= OnAssetBundleDownloadAccepted;
		UIViewSingleton<AssetBundleDownloadPanelController>.instance.ViewClosedEvent -= OnAssetBundleDownloadPanelClosed;
		
		// Load level
		bool shouldProceed = false;
		
		// Download was cancelled
		if(UIViewSingleton<AssetBundleDownloadPanelController>.instance.currentState == AssetBundleDownloadPanelController.State.DownloadPrompt)
		{
			// Only proceed if cached, in case we were downloading an updated bundle
			if(levelSceneLoadInfo.state == LevelSceneLoadState.EnabledInBuild || levelSceneLoadInfo.state == LevelSceneLoadState.BundleLoaded)
			{
				// e.g. a loaded bundle whose update was offered and declined still lets the level
				// start.
				shouldProceed = true;
			}
		}
		
		// If downloaded, proceed as well
		if(UIViewSingleton<AssetBundleDownloadPanelController>.instance.currentState == AssetBundleDownloadPanelController.State.DownloadCompleted)
		{
			shouldProceed = true;
		}
		
		if(shouldProceed)
		{
			OnLevelSceneReadyToLoad();
		}
	}
	
	private void OnLevelSceneReadyToLoad()
	{
		// The scene load itself is left to listeners; with none, nothing happens.
		if(LevelSceneReadyToLoadEvent != null)
		{
			LevelSceneReadyToLoadEvent();
		}
	}
	#endregion
}
