/*
 * The ranked mission selection screen. The ranking controller raises RankSelectedEvent, and
 * OnRankSelected regenerates the level list for that rank. The list raises LevelSelectedEvent, and
 * OnLevelSelected fills the character and reward panels for that mission and enables the go
 * button. StartLevel turns the chosen rank and level into an overall level, stores the choice in
 * RankedMissionInfoManager and changes scene. The go button stays disabled from Start, and again
 * after every rank change, until a level is picked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RankedMissionPanelController : GameModeViewController
{
    public RankedMissionCharacterSelectionPanelController rankedMissionCharacterSelectionPanelController;
    public RankedMissionListController rankedMissionListController;
    public RankedMissionRewardPanelController rankedMissionRewardPanelController;
    public RankedMissionRankingController rankedMissionRankingController;
    public Button goButton;
    /// <summary>
    /// Both flags are inspector switches that ActivateView applies on every activation.
    /// </summary>
    public bool unlockAllRanks = false;
    public bool clearRecords = false;

    private RankedMissionLevelInfo currentWorldLevelInfo;
    private RankedMissionsByRanking currentMissionsByRankingInfo;
    private int selectedLevel;
    private int selectedRank;
    
    // Use this for initialization
    void Start () 
	{
        if (LevelSceneLoadController.instance != null)
        {
            LevelSceneLoadController.instance.LevelSceneReadyToLoadEvent += OnLevelSceneReadyToLoad;
        }

        rankedMissionListController.LevelSelectedEvent += OnLevelSelected;
        goButton.interactable = false;
    }

    protected override void ActivateView()
    {
        if (clearRecords)
        {
            GameDataManager.gameData.ClearAllRankedMissionRecords();
        }

        if (unlockAllRanks)
        {
            // Sets the highest rank to 5 and sets the manager's unlockAllRanks flag.
            RankedMissionInfoManager.SetHighestRankAchieved(5);
            RankedMissionInfoManager.unlockAllRanks = unlockAllRanks;
        }

        base.ActivateView();

        rankedMissionRankingController.RankSelectedEvent += new Action<int>(OnRankSelected);
        RankedMissionLevelInfo levelInfo = RankedMissionInfoManager.GetWorldLevelInfo();
        // The ranking is reinitialized on the first activation, or when the highest rank has
        // changed since. Initialize selects the starting rank, which in turn raises
        // RankSelectedEvent and builds the list.
        if (currentWorldLevelInfo == null || currentMissionsByRankingInfo == null ||  currentWorldLevelInfo.highestRankAchieved != levelInfo.highestRankAchieved)
        {
            currentWorldLevelInfo = levelInfo;
            rankedMissionRankingController.Initialize(currentWorldLevelInfo);
        } 
    }

    void OnDestroy()
    {
        if (LevelSceneLoadController.instance != null)
        {
            LevelSceneLoadController.instance.LevelSceneReadyToLoadEvent -= OnLevelSceneReadyToLoad;
        }
    }

    void OnRankSelected(int rank)
    {
        this.selectedRank = rank;
        RankedMissionsByRanking missionsByRankingInfo = RankedMissionInfoManager.GetMissionsByRanking(selectedRank);
        // The list is rebuilt only when the rank differs from the one already shown.
        if (currentMissionsByRankingInfo == null || currentMissionsByRankingInfo.missionRank != missionsByRankingInfo.missionRank)
        {
            currentMissionsByRankingInfo = missionsByRankingInfo;
            rankedMissionListController.GenerateLevelList(currentMissionsByRankingInfo);
        }
        // Changing rank clears the level choice, so Go stays off until OnLevelSelected runs.
        this.goButton.interactable = false;
    }

    void OnLevelSelected(int level, int rank)
    {
        this.selectedLevel = level;
        this.selectedRank = rank;
        rankedMissionCharacterSelectionPanelController.Initialize(RankedMissionInfoManager.GetMissionInfo(rank, level));
        rankedMissionRewardPanelController.Initialize(RankedMissionInfoManager.GetMissionInfo(rank, level));
        this.goButton.interactable = true;
    }

    void ProcessLevelSceneLoad()
    {
        if (LevelSceneLoadController.instance != null)
        {
            // Without a LevelSceneLoadController instance, the ready handler is called directly.
            LevelSceneLoadController.instance.ProcessLevelSceneLoad(selectedLevel, LevelSceneType.RankMission);
        }
        else
        {
            OnLevelSceneReadyToLoad();
        }
    }
    

    void OnLevelSceneReadyToLoad()
    {
    }

    public void StartLevel()
    {
        // Assumes ten levels per rank. For example, rank 2, level 3 gives (2 - 1) * 10 + 3 = 13.
        int overallLevel = (selectedRank - 1) * 10 + selectedLevel;
        Debug.Log("sceneIndex = " + overallLevel);
        string levelSceneName = RankedMissionInfoManager.GetLevelSceneName(overallLevel);
        // The chosen rank and level are recorded in RankedMissionInfoManager before the scene
        // changes.
        RankedMissionInfoManager.SetLevelInfo(selectedRank, selectedLevel);
        GameSceneManager.GoToScene(levelSceneName, false);
    }

}
