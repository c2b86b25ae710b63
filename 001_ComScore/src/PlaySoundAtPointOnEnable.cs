/*
 * Plays clip at this object's position through AudioManager on every enable, either at once or, by
 * default, one frame later.
 */
using UnityEngine;
using System.Collections;

public class PlaySoundAtPointOnEnable : MonoBehaviour
{
    public AudioClip clip;
    public bool delayPlaySound = true;
    void OnEnable()
    {
        if (!delayPlaySound)
        {
            PlaySound();
        }
        else
        {
            StartCoroutine(DelayPlaySound());
        }
    }
    IEnumerator DelayPlaySound()
    {
        // Yielding null resumes next frame, so transform.position is read one frame after
        // enabling.
        yield return null;
        PlaySound();
    }
    void PlaySound()
    {
        AudioManager.PlaySoundAtPoint(clip, transform.position);
    }
}
