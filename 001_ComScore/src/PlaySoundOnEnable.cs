/*
 * Plays clip through AudioManager on every enable, using the one-shot call while oneShot is true.
 */
using UnityEngine;

public class PlaySoundOnEnable : MonoBehaviour
{
    public AudioClip clip;
    public bool oneShot = true;
    void OnEnable()
    {
        if (oneShot)
        {
            AudioManager.PlaySoundOneShot(clip);
        }
        else
        {
            AudioManager.PlaySound(clip);
        }
    }
}
