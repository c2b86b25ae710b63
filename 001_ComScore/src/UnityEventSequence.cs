/*
 * Runs a serializable list of timed entries as a coroutine that the caller must start, waiting
 * each entry's delay before invoking its UnityEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UnityEventSequence
{
    public List<UnityEventSequenceEntry> entries;

    public bool IsEmpty()
    {
        return entries == null || !(entries.Count > 0);
    }

    public IEnumerator Routine()
    {
        // A null or empty list ends the coroutine at once without waiting.
        if (entries == null || entries.Count <= 0)
        {
            yield break;
        }

        for (int i = 0; i < entries.Count; i++)
        {
            UnityEventSequenceEntry entry = entries[i];
            if (entry == null)
            {
                // Null entries are skipped with no wait at all.
                continue;
            }

            // Delays add up: entries with 1 and 2 seconds fire at 1 and 3 seconds; realtime waits
            // ignore Time.timeScale, while scaled waits stall when it is zero.
            if (entry.waitInRealtime)
            {
                yield return new WaitForSecondsRealtime(entry.waitSeconds);
            }
            else
            {
                yield return new WaitForSeconds(entry.waitSeconds);
            }

            if (entry.action != null)
            {
                entry.action.Invoke();
            }
        }
    }
}

[System.Serializable]
public class UnityEventSequenceEntry
{
    public float waitSeconds;
    public bool waitInRealtime;
    public UnityEvent action;
}
