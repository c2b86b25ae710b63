using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One beat of a Metronome: when the metronome starts "Fire", onBeatStarted is raised and, a short
/// or long beat later, onBeatEnded.
/// </summary>
public class Beat : MonoBehaviour
{
    public Metronome metronome;
    public bool shortBeat;
    public UnityEvent onBeatStarted = new UnityEvent();
    public UnityEvent onBeatEnded = new UnityEvent();

    private void Awake()
    {
        if (metronome == null)
        {
            metronome = GetComponentInParent<Metronome>();
        }
    }

    private IEnumerator Fire()
    {
        if (onBeatStarted != null)
        {
            onBeatStarted.Invoke();
        }

        float length = 0f;
        if (metronome != null)
        {
            length = shortBeat ? metronome.shortBeatLength : metronome.longBeatLength;
        }
        yield return new WaitForSeconds(length);

        if (onBeatEnded != null)
        {
            onBeatEnded.Invoke();
        }
    }
}
