/*
 * Invokes a UnityEvent repeatedly for as long as the coroutine runs, first after delayedStart
 * seconds and then every frequency seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventRepeater : MonoBehaviour
{
    public UnityEvent events;
    public float delayedStart;
    public float frequency = 1;

    public bool repeatOnStart = true;

    private void Start()
    {
        if (repeatOnStart)
        {
            StartRepeat();
        }
    }

    public IEnumerator Repeat()
    {
        yield return new WaitForSeconds(delayedStart);

        // This loop has no exit of its own; it stops only when Unity stops the coroutine, for
        // example when this object is disabled or destroyed.
        while (true)
        {
            events.Invoke();
            yield return new WaitForSeconds(frequency);
        }
    }

    public void StartRepeat()
    {
        if (events == null)
        {
            return;
        }

        // Each call starts another independent loop.
        StartCoroutine(Repeat());
    }
}
