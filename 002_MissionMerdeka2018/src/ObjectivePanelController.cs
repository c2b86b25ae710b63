/*
 * Shows a ranked-mission objective and its live progress. The mission manager's start event calls
 * InitializeObjective, which resets state and builds the objective text from the mission type and
 * clear requirement. Each frame while active and started, Update uses HasProgress to see whether
 * the game manager's counter for that type rose past the last seen count, and if so UpdateProgress
 * refreshes the number, swaps from objective to progress display and reports completion once.
 * Death-count missions never complete here; they switch to the fail color when revivals reach the
 * requirement. The panel closes itself once the game is completed or over.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ObjectivePanelController : ViewController
{
    private const string ObjectiveClearPrefix = "GO TO ENDPOINT";
    private const string ObjectiveFailPrefix = "FAIL";
    
    private const string DestroyEnemyPrefix = "DESTROY";
    private const string DestroyEnemyEnd = "ENEMIES";
    
    private const string CollectCronPrefix = "COLLECT";
    private const string CollectCronEnd = "CR";
    
    private const string DeathCountPrefix = "DEATH COUNT BELOW";
    
    private const string TimeAttackPrefix = "CLEAR MISSION UNDER";
    private const string TimeAttackEnd = "SECONDS";

    #region public editor properties
    public Image background;
    public Text textObjective;
    public Text textProgress;

    public Color objectiveClearColor;
    public Color objectiveFailColor;
    #endregion

    #region internal properties
    public bool started = false;
    #endregion

    #region private properties
    private bool showObjective = true;
    #endregion
    /// <summary>
    /// Filled with prefix, requirement and suffix, so an enemy-count requirement of 5 gives
    /// "DESTROY 5 ENEMIES"; death count passes an empty suffix, which leaves a trailing space.
    /// </summary>
    public string objectiveFormat = "{0} {1} {2}";

    #region private fields
    private RankedMissionModeGameManager gameManager;
    private RankedMissionType missionType;

    private bool isComplete = false;
    private bool hasFailed = false;
    private float clearRequirement = 0.0f;

    private float progressCount = 0.0f;

    /// <summary>
    /// Captured from the progress text on the first InitializeObjective, so later missions can
    /// restore it after the clear or fail color was applied.
    /// </summary>
    private Color? defaultProgressColor;
    #endregion

    #region MonoBehaviour methods
    private void OnEnable()
    {
        // Subscribes on every enable; the cast below requires the current game manager to be the
        // ranked-mission type, otherwise it throws InvalidCastException.
        RankedMissionMissionManager.instance.MissionStartedEvent += InitializeObjective;
        gameManager = (RankedMissionModeGameManager)GameManager.instance;
    }

    private void Update()
    {
        // Runs before the progress check, so Close is called on every frame once the game is
        // completed or over.
        if (GameManager.instance.gameState == GameState.Completed
            || GameManager.instance.gameState == GameState.GameOver)
        {
            Close();
        }

        // Progress is only refreshed when a counter has actually risen, so the text is not rebuilt
        // every frame.
        if (viewState == ViewState.Activated && started && HasProgress())
        {
            UpdateProgress();
        }
    }
    #endregion

    #region public methods
    /// <summary>
    /// Called by the mission-start event; resets completion, failure and the seen count, and starts
    /// in objective view with the progress text hidden. The built text is also stored on the
    /// mission manager.
    /// </summary>
    public void InitializeObjective(RankedMissionType missionType, float clearRequirement)
    {
        started = true;
        isComplete = false;
        hasFailed = false;

        progressCount = 0;

        if (!defaultProgressColor.HasValue)
        {
            defaultProgressColor = textProgress.color;
        }
        textProgress.color = defaultProgressColor.Value;

        showObjective = true;
        textObjective.gameObject.SetActive(true);
        textProgress.gameObject.SetActive(false);

        this.missionType = missionType;
        this.clearRequirement = clearRequirement;

        // A mission type not matched below leaves the objective text empty.
        string text = string.Empty;
        if (missionType.Equals(RankedMissionType.EnemyCount))
        {
            text = string.Format(objectiveFormat, DestroyEnemyPrefix, clearRequirement.ToString(), DestroyEnemyEnd);
        }
        else if (missionType.Equals(RankedMissionType.CronCount))
        {
            text = string.Format(objectiveFormat, CollectCronPrefix, clearRequirement.ToString(), CollectCronEnd);
        }
        else if (missionType.Equals(RankedMissionType.DeathCount))
        {
            text = string.Format(objectiveFormat, DeathCountPrefix, clearRequirement.ToString(), string.Empty);
        }
        else if (missionType.Equals(RankedMissionType.TimeAttack))
        {
            text = string.Format(objectiveFormat, TimeAttackPrefix, clearRequirement.ToString(), TimeAttackEnd);
        }

        textObjective.text = text;

        RankedMissionMissionManager.instance.objectiveText = text;
    }

    /// <summary>
    /// Compares the live counter for the mission type with the last seen count. TimeAttack and any
    /// other type return false, so their progress is never refreshed through Update.
    /// </summary>
    private bool HasProgress()
    {
        if (missionType.Equals(RankedMissionType.EnemyCount))
        {
            return gameManager.currentEnemyKilled > progressCount;
        }
        else if (missionType.Equals(RankedMissionType.CronCount))
        {
            return (int)gameManager.collectedCronCount > progressCount;
        }
        else if (missionType.Equals(RankedMissionType.DeathCount))
        {
            return gameManager.revivalCount > progressCount;
        }

        return false;
    }

    public void UpdateProgress()
    {
        UpdateProgressCount();

        // The first nonzero progress swaps the panel from objective text to the progress number;
        // after that the objective text stays hidden unless SwitchDisplay is called.
        if (textObjective.gameObject.activeSelf && progressCount > 0)
        {
            textObjective.gameObject.SetActive(false);
            textProgress.gameObject.SetActive(true);

            showObjective = false;
        }

        if (!isComplete)
        {
            if (!missionType.Equals(RankedMissionType.DeathCount))
            {
                // Clear happens when the counter reaches the requirement: with 5 required, a count
                // of 5 gives 0 and fires OnObjectiveCompleted, and isComplete keeps it from firing
                // again.
                if ((clearRequirement - progressCount) <= 0)
                {
                    isComplete = true;
                    RankedMissionMissionManager.instance.OnObjectiveCompleted();
                }
            }
        }

        var displayedProgressCount = 0.0f;
        displayedProgressCount = Mathf.Clamp(progressCount, 0.0f, progressCount);

        if (missionType.Equals(RankedMissionType.DeathCount))
        {
            // For death count the requirement is a limit: with 3 allowed, reaching 3 revivals
            // marks failure and colors the progress, and from then on the early return below stops
            // any further text updates.
            if (displayedProgressCount >= clearRequirement && !hasFailed)
            {
                hasFailed = true;
                textProgress.color = objectiveFailColor;
            }
        }

        if (hasFailed)
        {
            return;
        }

        textProgress.text = displayedProgressCount.ToString();

        // Once complete, the objective text becomes the endpoint instruction and the number takes
        // the clear color.
        if (isComplete)
        {
            textObjective.text = ObjectiveClearPrefix;
            textProgress.color = objectiveClearColor;
        }
    }

    public void UpdateProgressCount()
    {
        if (missionType.Equals(RankedMissionType.EnemyCount))
        {
            progressCount = gameManager.currentEnemyKilled;
        }
        else if (missionType.Equals(RankedMissionType.CronCount))
        {
            progressCount = (int)gameManager.collectedCronCount;
        }
        else if (missionType.Equals(RankedMissionType.DeathCount))
        {
            progressCount = gameManager.revivalCount;
        }
    }

    /// <summary>
    /// Marks the panel started so Update begins polling, then shows it.
    /// </summary>
    public void Show(float duration)
    {
        started = true;

        Show();
    }

    /// <summary>
    /// Stops polling until the next InitializeObjective or Show sets started again.
    /// </summary>
    protected override void DeactivateView()
    {
        base.DeactivateView();

        started = false;
    }

    /// <summary>
    /// Toggles between objective and progress text and keeps showObjective in step with what is
    /// visible.
    /// </summary>
    public void SwitchDisplay()
    {
        if (showObjective)
        {
            textObjective.gameObject.SetActive(false);
            textProgress.gameObject.SetActive(true);
        }
        else
        {
            textObjective.gameObject.SetActive(true);
            textProgress.gameObject.SetActive(false);
        }

        showObjective = !showObjective;
    }
    #endregion
}
