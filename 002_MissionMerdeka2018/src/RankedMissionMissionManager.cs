/*
 * Sets up the win condition of a ranked mission level. Start subscribes to game state changes,
 * then takes the mission type and requirement either from RankedMissionInfoManager or from
 * inspector values wrapped in a test mission. When the game reaches Started, a TimeAttack mission
 * spawns a countdown timer. Any other mission type shows the objective panel and raises
 * MissionStartedEvent with its type and requirement.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

public class RankedMissionMissionManager : Singleton<RankedMissionMissionManager> 
{
    private const string testID = "Test Mission";

	public ObjectivePanelController objectivePanel
    {
        get { return Singleton<GameUIManager>.instance.objectivePanel; }
    }

    public RankedMissionInfo missionInfo { get; private set; }

    [HideInInspector]
    public string objectiveText = string.Empty;

    public RankedMissionType missionType;
    public bool missionTypeBasedOnData;
    public float clearRequirement;
    public string countdownFinishedEvent = "GameOverEvent";
    public List<Reward> rewards;

    /// <summary>
    /// Listeners receive the mission type and clearRequirement. It is raised only for mission types
    /// other than TimeAttack.
    /// </summary>
    public Action<RankedMissionType, float> MissionStartedEvent;

    public UnityEvent OnObjectiveComplete;

    // Use this for initialization
    void Start () 
	{
        Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;

        // The data-driven branch copies only the type and requirement into the fields.
        if (missionTypeBasedOnData)
        {
            RankedMissionInfo missionInfo = RankedMissionInfoManager.GetMissionInfo();
            this.missionType = missionInfo.missionType;
            this.clearRequirement = missionInfo.clearRequirement;
        }
        else
        {
            // The inspector's float requirement is truncated to int for the test mission. For
            // example, 90.7 becomes 90.
            this.missionInfo = new RankedMissionInfo(testID,
                                                     this.missionType,
                                                     (int)clearRequirement,
                                                     rewards);
        }
    }

    private void OnGameStateChanged(GameState gameState)
    {
        if (gameState.Equals(GameState.Started))
        {
            GenerateMissionCondition();
        }
    }

    public void GenerateMissionCondition()
    {
        if (missionType.Equals(RankedMissionType.TimeAttack))
        {
            GenerateCountdownTimer();
        }
        else
        {
            objectivePanel.Show();
            OnMissionStarted();
        }
    }

    void GenerateCountdownTimer()
    {
        // The timer gets only the time left. For example, a requirement of 120 with 15 seconds
        // already played gives 105.
        float duration = clearRequirement - Singleton<GameManager>.instance.levelPlayTime;
        LevelCountdownTimerController countdown = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
        countdown.duration = duration;
        // The timer is given this event name to use when it finishes; it defaults to
        // "GameOverEvent".
        countdown.countdownFinishedEvent = countdownFinishedEvent;
        countdown.startCountdownOnStart = true;
        countdown.autoDestroy = false;
        countdown.canReviveWhenCountdownFinished = false;
    }

    public void OnMissionStarted()
    {
        // The delegate is null when nothing has subscribed, so it is checked before it is invoked.
        if (MissionStartedEvent != null)
        {
            MissionStartedEvent(missionType, clearRequirement);
        }
    }

    public void OnObjectiveCompleted()
    {
        if (OnObjectiveComplete != null)
        {
            this.OnObjectiveComplete.Invoke();
        }
    }

}
