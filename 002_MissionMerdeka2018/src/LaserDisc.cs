/*
 * While electrified, the disc's mover is paused and an effect is shown; both are restored once
 * electrifiedDuration seconds have passed since the latest Electrify call.
 */
using UnityEngine;
using System.Collections;

public class LaserDisc : MonoBehaviour, IElectrifiable
{
    public SimpleMover mover;
    public GameObject electrifiedEffect;
    public float electrifiedDuration = 3f;

    private float lastElectrifiedTime;
    
    private Coroutine updateElectrifiedStateCoroutine;

    /// <summary>
    /// Clears the stored coroutine handle and restores the mover and effect, so the disc starts out
    /// unelectrified.
    /// </summary>
    private void OnDisable()
    {
        updateElectrifiedStateCoroutine = null;
        ToggleElectrifiedState(false);
    }

    public void ToggleElectrifiedState(bool isElectrified)
    {
        if (electrifiedEffect != null)
        {
            electrifiedEffect.SetActive(isElectrified);
        }

        mover.enabled = !isElectrified;
    }

    IEnumerator UpdateElectrifiedState()
    {
        while (Time.time < lastElectrifiedTime + electrifiedDuration)
        {
            yield return null;
        }

        ToggleElectrifiedState(false);
    }

    /// <summary>
    /// Calling this again restarts the wait. With a 3 s duration, hits at 10 s and 12 s keep the
    /// disc electrified until 15 s.
    /// </summary>
    public void Electrify()
    {
        lastElectrifiedTime = Time.time;
        ToggleElectrifiedState(true);

        if (updateElectrifiedStateCoroutine != null)
        {
            StopCoroutine(updateElectrifiedStateCoroutine);
            updateElectrifiedStateCoroutine = null;
        }

        updateElectrifiedStateCoroutine = StartCoroutine(UpdateElectrifiedState());
    }
}
