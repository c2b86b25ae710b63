/*
 * Tracks green-packet progress for the level and sends Unity Analytics custom events. Packets
 * raise the total as they awake and raise the collected count as they are picked up. Each set of
 * the count pushes the new value to the packet panel, and once the count reaches the total,
 * onCollectedAllPackets is scheduled after delayInvoke seconds. Game state changes send started,
 * completed and failed events, with the clear time and revival count on the last two.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;

public class RayaLevelManager : Singleton<RayaLevelManager>
{
    /// <summary>
    /// RayaGreenPacket adds 1 to this in its Awake, so it counts the packets that have awoken so
    /// far.
    /// </summary>
    public int totalGreenPacketCount { get; set; }

    public UnityEvent onCollectedAllPackets;

    private int _collectedGreenPacketCount;
    public int collectedGreenPacketCount
    {
        get { return _collectedGreenPacketCount; }
        set
        {
            _collectedGreenPacketCount = value;
            Singleton<RayaGreenPacketPanelController>.instance.greenPacketCount = _collectedGreenPacketCount;

            // This check runs on every set, so each set at or above the total schedules the event
            // again. A total of 0 triggers on the first set. The delayed call goes by method name
            // to InvokeEvent.
            if (_collectedGreenPacketCount >= totalGreenPacketCount && onCollectedAllPackets != null)
                Invoke("InvokeEvent", delayInvoke);
        }
    }

    public float delayInvoke = 1f;

    void Start()
    {
        // The subscription happens in Start, so state changes before then are not reported.
        Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;
    }

    void OnGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.Started)
        {
            // A revival count of 0 or less marks a fresh start, so restarts after a revive do not
            // send a second started event.
            if (Singleton<GameManager>.instance.revivalCount <= 0)
            {
                SendLevelStartedEvent();
            }
        }

        if (gameState == GameState.Completed)
        {
            SendLevelCompletedEvent(Singleton<GameManager>.instance.levelClearTime, Singleton<GameManager>.instance.revivalCount);
        }

        if (gameState == GameState.GameOver)
        {
            SendLevelFailedEvent(Singleton<GameManager>.instance.levelClearTime, Singleton<GameManager>.instance.revivalCount);
        }
    }

    public static void SendLevelStartedEvent()
    {
        Analytics.CustomEvent("Level Started - HariRayaSpecial", null);
    }

    public static void SendLevelCompletedEvent(float playTime, int revivalCount)
    {
        // Completed and failed events carry the same two fields, playTime and revivalCount.
        var levelEvent = new Dictionary<string, object>
        {
            { "playTime", playTime },
            { "revivalCount", revivalCount }
        };

        Analytics.CustomEvent("Level Completed - HariRayaSpecial", levelEvent);
    }

    public static void SendLevelFailedEvent(float playTime, int revivalCount)
    {
        var levelEvent = new Dictionary<string, object>
        {
            { "playTime", playTime },
            { "revivalCount", revivalCount }
        };

        Analytics.CustomEvent("Level Failed - HariRayaSpecial", levelEvent);
    }

    void InvokeEvent()
    {
        onCollectedAllPackets.Invoke();
    }
}
