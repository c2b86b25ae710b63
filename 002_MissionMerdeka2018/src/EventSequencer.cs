/*
 * Plays an array of UnityEvents in order with waits between them, repeats the sequence for
 * runCycle cycles, and then fires an optional finish event after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventSequencer : MonoBehaviour
{
    public bool constantFrequency = true;
    public UnityEvent[] events;
    public float[] timeBetweenEvents;
    public int runCycle = 1;

    public UnityEvent onCycleFinish;
    public float cycleFinishEventDelay;

    public IEnumerator ActivateEvents()
    {
        var cycle = runCycle;
        // A runCycle of zero or less runs no events but still reaches the finish step.
        while (cycle > 0)
        {
            var i = 0;
            foreach (var u in events)
            {
                // Null entries are skipped, but their wait still follows.
                if (u != null)
                {
                    u.Invoke();
                }

                // With constantFrequency set, index 0 is always used. Otherwise the index is
                // clamped to the last entry, so with three waits, event five uses the third. This
                // means timeBetweenEvents needs at least one entry.
                var waitTime = timeBetweenEvents[constantFrequency ? 0 : (i > timeBetweenEvents.Length - 1 ? timeBetweenEvents.Length - 1 : i)];
                // The final event of the final cycle skips its wait, so the finish step follows at
                // once.
                if (cycle == 1 && i == events.Length - 1)
                {
                    // no additional wait if last cycle and last event
                    continue;
                }

                yield return new WaitForSeconds(waitTime);
                i++;
            }

            cycle--;
        }

        if (onCycleFinish != null)
        {
            if (cycleFinishEventDelay > 0)
            {
                yield return new WaitForSeconds(cycleFinishEventDelay);
            }

            onCycleFinish.Invoke();
        }
    }

    public void Run()
    {
        StartCoroutine(ActivateEvents());
    }
}
