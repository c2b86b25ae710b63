/*
 * Reports level progress to Unity Analytics. At Start it subscribes to GameManager's state change
 * event and maps Started, Completed and GameOver to custom events, while other states send
 * nothing.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class MissionMerdekaAnalytics : MonoBehaviour
{
    void Start()
    {
        Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;
    }

    void OnGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.Started)
        {
            // Started is reported only while revivalCount is 0 or less, so a Started state reached
            // after a revival sends no event.
            if (Singleton<GameManager>.instance.revivalCount <= 0)
            {
                SendLevelStartedEvent();
            }
        }
        else if (gameState == GameState.Completed)
        {
            SendLevelCompletedEvent(Singleton<GameManager>.instance.levelClearTime, Singleton<GameManager>.instance.revivalCount);
        }
        else if (gameState == GameState.GameOver)
        {
            SendLevelFailedEvent(Singleton<GameManager>.instance.levelClearTime, Singleton<GameManager>.instance.revivalCount);
        }
    }

    public static void SendLevelStartedEvent()
    {
        Analytics.CustomEvent("Level Started - MissionMerdeka");
    }

    /// <summary>
    /// Completion and failure send the same two fields, playTime taken from levelClearTime and
    /// revivalCount, under different event names.
    /// </summary>
    public static void SendLevelCompletedEvent(float playTime, int revivalCount)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { "playTime", playTime },
            { "revivalCount", revivalCount },
        };
        Analytics.CustomEvent("Level Completed - MissionMerdeka", eventData);
    }

    public static void SendLevelFailedEvent(float playTime, int revivalCount)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { "playTime", playTime },
            { "revivalCount", revivalCount },
        };
        Analytics.CustomEvent("Level Failed - MissionMerdeka", eventData);
    }
}
