/*
 * A list row button for one ranked mission. Initialize stores the mission, level and rank, and
 * picks a State from the highest rank achieved and the saved record. It then tints the background,
 * fills the texts through UpdateContent and sets the download icon through UpdateDownloadState.
 * Each bool property keeps a backing field and turns its linked GameObjects on or off, so setting
 * the property both records the flag and updates the visuals.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RankedMissionListItem : Button
{
    /// <summary>
    /// isLocked keeps these two opposite, so only one of them is active at a time.
    /// </summary>
    public GameObject contentReady;
    public GameObject contentNotAvailable;

    public CanvasGroup canvasGroup;
    public GameObject selectionIndicator;
    public GameObject completedIndicator;
    public GameObject iconDownload;
    public Text missionTitleText;
    public Text missionDetailsText;
    public Text clearRequirementText;
    public Text currentProgressText;    
    public GameObject progressPanel;
    public Image background;
    /// <summary>
    /// Initialize picks one of these three tints by state; each defaults to white, so a tint left
    /// unset in the inspector keeps the row white.
    /// </summary>
    public Color backgroundColor_Ready = Color.white;
    public Color backgroundColor_Completed = Color.white;
    public Color backgroundColor_NotAvailable = Color.white;
    

    private bool _isSelected = false;
    private bool _isLocked = false;
    private bool _isCompleted = false;
    private bool _shouldDownload = false;


    public List<CharacterId> playableCharactersForMission { get; private set; }
    public RankedMissionInfo rankedMissionInfo { get; private set; }
    public State currentState { get; private set; }
    public int level { get; private set; }
    public int missionRank { get; private set; }

    public bool isSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            selectionIndicator.SetActive(_isSelected);
        }
    }

    public bool isLocked
    {
        get { return _isLocked; }
        set {
            _isLocked = value;
            // A locked row is made non-interactable, so it cannot be clicked, and it shows the
            // not-available content instead.
            this.interactable = !_isLocked;
            contentReady.SetActive(!_isLocked);
            contentNotAvailable.SetActive(_isLocked);
        }
    }

    public bool isCompleted
    {
        get { return _isCompleted; }
        set {
            _isCompleted = value;
            completedIndicator.SetActive(_isCompleted);
            // A completed row shows the completed indicator and hides the progress panel.
            progressPanel.SetActive(!_isCompleted);
        }
    }

    public bool shouldDownload
    {
        get { return _shouldDownload; }
        set
        {
            _shouldDownload = value;
            iconDownload.SetActive(_shouldDownload);
        }
    }

    /// <summary>
    /// The level is kept for UpdateDownloadState, and missionRank is compared against the highest
    /// rank achieved to decide whether the row is available.
    /// </summary>
    public void Initialize(RankedMissionInfo rankedMissionInfo, int missionLevel, int missionRank)
    {
        this.rankedMissionInfo = rankedMissionInfo;
        this.level = missionLevel;
        this.missionRank = missionRank;
        playableCharactersForMission = rankedMissionInfo.playableCharacter;
        RankedMissionRecord missionRecord = GameDataManager.gameData.GetRankedMissionRecord(rankedMissionInfo.id);
        int highestRank = RankedMissionInfoManager.GetHighestRankAchieved();

        // A mission ranked above the player's highest rank is NotAvailable. For example, with
        // highest rank 2, a mission of rank 3 is locked and a mission of rank 2 is not.
        if (rankedMissionInfo == null || highestRank < missionRank)
        {
            currentState = State.NotAvailable;
        }
        else if (missionRecord != null && missionRecord.isCompleted)
        {
            currentState = State.Completed;
        }
        else
        {
            currentState = State.Ready;
        }

        // Starting from the current colour means the background keeps its colour if no case
        // matches.
        Color bgcolor = background.color;
        switch (currentState)
        {
            case State.Ready:
                bgcolor = backgroundColor_Ready;
                break;
            case State.Completed:
                bgcolor = backgroundColor_Completed;
                break;
            case State.NotAvailable:
                bgcolor = backgroundColor_NotAvailable;
                break;
        }
        background.color = bgcolor;
                
        // UpdateContent branches on currentState, so it has to run after the state is assigned
        // above.
        UpdateContent();
        UpdateDownloadState();
    }

    /// <summary>
    /// Updates the content properties of this row item
    /// </summary>
    private void UpdateContent()
    {
        // NotAvailable rows are only locked, and their texts are left as they were.
        if (currentState == State.NotAvailable)
        {
            isLocked = true;
        }
        else
        {
            isLocked = false;
            
            missionTitleText.text = rankedMissionInfo.missionTitle;
            missionDetailsText.text = rankedMissionInfo.missionDetails;
            int missionScore = 0;
            int missionRequirement = rankedMissionInfo.clearRequirement;
            RankedMissionRecord missionRecord = GameDataManager.gameData.GetRankedMissionRecord(rankedMissionInfo.id);

            if (missionRecord != null)
            {
                missionScore = missionRecord.score;
                if (missionRecord.isCompleted)
                {
                    isCompleted = true;
                }
            }
            else
            {
                isCompleted = false;
            }

            string progress = string.Empty;
            // DeathCount missions show a raw count. For example, score 2 with requirement 5 gives
            // "2/5".
            if (rankedMissionInfo.missionType.Equals(RankedMissionType.DeathCount))
            {
                progress = string.Format("{0}/{1}", missionScore.ToString(), missionRequirement.ToString());
            }
            else
            {
                // Integer division truncates the percentage. For example, score 30 with
                // requirement 120 gives 3000 / 120 = 25, shown as "25 %".
                int percentage = missionScore * 100 / missionRequirement;
                progress = (percentage > 100 ? 0 : percentage) + " %";
            }

            currentProgressText.text = progress;
        }       
    }

    /// <summary>
    /// Asks GameBundleManager whether this row's level scene bundle of type RankMission must be
    /// downloaded, and shows the icon to match. It relies on level, so Initialize must run first.
    /// </summary>
    public void UpdateDownloadState()
    {
        LevelSceneLoadInfo loadInfo = GameBundleManager.GetLevelSceneLoadInfo(level, LevelSceneType.RankMission);
        shouldDownload = loadInfo.shouldDownloadSceneBundle;
    }


    public enum State
    {
        Ready,
        Completed,
        NotAvailable
    }
}
