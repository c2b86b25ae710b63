/*
 * Drives story-mode level selection. When the view activates, it builds the level list for the
 * current world. When a level is picked, it checks eligibility and may detour through a level-pass
 * purchase prompt. It then asks the scene load controller to prepare the level. When that
 * controller reports readiness, or at once if there is none, it either starts the level or shows
 * the info panel first. selectedLevel carries the choice across these callbacks.
 */
using UnityEngine;

public class LevelSelectionPanelController : GameModeViewController {

	public LevelListController levelListController;
	public LevelInfoPanelController levelInfoPanelController;
	public bool showInfoPanelForFirstLevelOnly;

	private int selectedLevel;
	private WorldLevelInfo currentWorldLevelInfo;

	private void Start() {
		if(LevelSceneLoadController.instance != null) {
			LevelSceneLoadController.instance.LevelSceneReadyToLoadEvent += OnLevelSceneReadyToLoad;
		}

		if(AssetBundleDownloadPanelController.instance != null) {
			AssetBundleDownloadPanelController.instance.AllDownloadCompletedEvent += levelListController.RefreshListItemsDownloadState;
		}

		levelListController.LevelSelectedEvent += OnLevelSelected;
	}

	protected override void ActivateView() {
		base.ActivateView();

		GameModeData_StoryMode modeData = gameModeData as GameModeData_StoryMode;
		WorldLevelInfo worldLevelInfo = LevelInfoManager.GetWorldLevelInfo(modeData.world);

		// Rebuilds the list only on first activation or when the world changes, so returning to
		// the same world keeps the existing items.
		if(currentWorldLevelInfo == null || currentWorldLevelInfo.world != worldLevelInfo.world) {
			currentWorldLevelInfo = worldLevelInfo;
			levelListController.GenerateLevelList(currentWorldLevelInfo);
		}
	}

	private void OnDestroy() {
		if(LevelSceneLoadController.instance != null) {
			LevelSceneLoadController.instance.LevelSceneReadyToLoadEvent -= OnLevelSceneReadyToLoad;

			if(levelListController != null && AssetBundleDownloadPanelController.instance != null) {
				AssetBundleDownloadPanelController.instance.AllDownloadCompletedEvent -= levelListController.RefreshListItemsDownloadState;
			}
		}

	}

	private void OnLevelSelected(int level) {
		selectedLevel = level;

		WorldLevel worldLevel = LevelInfoManager.GetWorldLevel(selectedLevel);
		if(!LevelInfoManager.IsEligibleToPlayLevel(worldLevel)) {
			// The purchase prompt gets ProcessLevelSceneLoad as its continuation, which reads
			// selectedLevel later, so that field must still hold this level when the prompt
			// completes.
			LevelInfoManager.PromptForLevelPassPurchase(worldLevel.world, ProcessLevelSceneLoad);
			return;
		}

		ProcessLevelSceneLoad();
	}

	private void ProcessLevelSceneLoad() {
		if(LevelSceneLoadController.instance != null) {
			Singleton<LevelSceneLoadController>.instance.ProcessLevelSceneLoad(selectedLevel, LevelSceneType.StoryMission);
		} else {
			// With no load controller present, the scene counts as ready immediately.
			OnLevelSceneReadyToLoad();
		}
	}

	private void OnLevelSceneReadyToLoad() {
		LevelInfo levelInfo = LevelInfoManager.LoadLevelInfo(selectedLevel);
		WorldLevel worldLevel = LevelInfoManager.GetWorldLevel(selectedLevel);
		// Skips the info panel when no level info exists, or for later sub-levels when the flag is
		// set; e.g. sub-level 2 with the flag on starts directly, while sub-level 1 shows the
		// panel.
		if(levelInfo == null || (worldLevel.subLevel > 1 && showInfoPanelForFirstLevelOnly)) {
			levelInfoPanelController.StartLevel(selectedLevel);
		} else {
			levelInfoPanelController.Show(selectedLevel);
		}
	}
}
