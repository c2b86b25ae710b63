/*
 * Drives timed Beat components in bars of three or four beats and chains bars across metronomes.
 * Each bar starts Fire on the Beats in every slot, waits beatLength per slot and then invokes
 * endOfBeatEvent. If loop is set, it then starts Beats on each entry of nextMetronome, and it
 * starts Beats once on each fork if Fork was called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Metronome : MonoBehaviour
{
    public bool threeBeats;
    public List<Metronome> nextMetronome;

    public int bpm = 163;
    public bool loop = true;

    public Beat[] firstBeat;
    public Beat[] secondBeat;
    public Beat[] thirdBeat;
    public Beat[] fourthBeat;

    public float shortBeatMultiplier = 0.3f;
    public float cutOffMultiplier = 0.1f;
    [HideInInspector]
    public float beatLength;
    [HideInInspector]
    public float shortBeatLength;
    [HideInInspector]
    public float longBeatLength;

    public bool startOnStart = true;

    public UnityEvent endOfBeatEvent;

    public List<Metronome> forks;
    public bool forkFlag;

    private void Start()
    {
        // At the default 163 bpm, beatLength is 60/163 ≈ 0.368 s, shortBeatLength is 0.368 × 0.3 ≈
        // 0.110 s and longBeatLength is 0.368 × 0.9 ≈ 0.331 s. All three stay 0 until Start runs.
        beatLength = 60f / bpm;
        shortBeatLength = beatLength * shortBeatMultiplier;
        longBeatLength = beatLength * (1 - cutOffMultiplier);

        // An empty chain is pointed back at this metronome, so looping repeats its own bar.
        if (nextMetronome == null || nextMetronome.Count == 0)
        {
            nextMetronome.Add(this);
        }

        if (startOnStart)
        {
            StartThisBeat();
        }
    }

    IEnumerator Beats()
    {
        #region First Beat
        foreach (Beat entry in firstBeat)
        {
            // Started by name on each Beat's own component, so Beat needs a coroutine called Fire,
            // and that run belongs to the Beat rather than to this metronome.
            entry.StartCoroutine("Fire");
        }
        yield return new WaitForSeconds(beatLength);
        #endregion

        #region Second Beat
        foreach (Beat entry in secondBeat)
        {
            entry.StartCoroutine("Fire");
        }

        yield return new WaitForSeconds(beatLength);
        #endregion

        #region Third Beat
        foreach (Beat entry in thirdBeat)
        {
            entry.StartCoroutine("Fire");
        }

        yield return new WaitForSeconds(beatLength);
        #endregion

        if (!threeBeats)
        {
            #region Forth Beat
            foreach (Beat entry in fourthBeat)
            {
                entry.StartCoroutine("Fire");
            }

            yield return new WaitForSeconds(beatLength);
            #endregion
        }

        if(endOfBeatEvent != null)
        {
            endOfBeatEvent.Invoke();
        }

        // Stop only clears loop, so the bar in progress still finishes and invokes endOfBeatEvent
        // before the chain ends.
        if (loop)
        {
            StartNextBeat();
        }

        if(forkFlag)
        {
            if(forks !=null && forks.Count > 0)
            {
                foreach (Metronome entry in forks)
                {
                    entry.StartCoroutine("Beats");
                }
            }

            forkFlag = false;
        }
    }

    public void StartThisBeat()
    {
        StartCoroutine("Beats");
    }

    public void StartNextBeat()
    {
        foreach(Metronome entry in nextMetronome)
        {
            entry.StartCoroutine("Beats");
        }
    }

    public void Stop()
    {
        loop = false;
    }

    public void Fork()
    {
        forkFlag = true;
    }
}
