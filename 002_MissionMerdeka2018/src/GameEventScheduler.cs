/*
 * Plays the named events in scheduleEntries at Awake, at Start and after the first fixed update,
 * each entry at most once for each component instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameEventScheduleEntry
{
    public string eventName;
    public GameEventPlayTime playTime;
}

public class GameEventScheduler : MonoBehaviour
{
    public GameEventScheduleEntry[] scheduleEntries;

    private List<GameEventScheduleEntry> availableScheduleEntries;

    void Awake()
    {
        // A working copy, so removing played entries leaves the serialized array unchanged.
        availableScheduleEntries = new List<GameEventScheduleEntry>(scheduleEntries);

        PlayEvents(GameEventPlayTime.Awake);
    }

    IEnumerator Start()
    {
        PlayEvents(GameEventPlayTime.Start);

        yield return new WaitForFixedUpdate();

        PlayEvents(GameEventPlayTime.WaitForFixedUpdate);
    }

    void PlayEvents(GameEventPlayTime playTime)
    {
        for (int i = 0; i < availableScheduleEntries.Count; i++)
        {
            if (availableScheduleEntries[i].playTime == playTime)
            {
                Singleton<GameEventManager>.instance.PlayEvent(availableScheduleEntries[i].eventName, null);
                availableScheduleEntries.RemoveAt(i);
                // Stepping back after RemoveAt keeps the next entry from being skipped. With
                // [A(Start), B(Start), C(Awake)], A is removed at i=0 and i returns to 0; B, now
                // at index 0, is then checked and removed too.
                i--;
            }
        }
    }
}
