/*
 * Destroys its GameObject once the Animation it watches stops playing.
 */
using UnityEngine;
using UnityEngine.Events;

public class DestroyObjectOnAnimationEnd : MonoBehaviour
{
    public Animation animationTarget = null;

    // Use this for initialization
    private void Awake()
    {
        if (animationTarget == null)
        {
            animationTarget = GetComponent<Animation>();
        }
    }

    private void Update()
    {
        // Also true if playback never started, destroying the object on its first Update.
        if (!animationTarget.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
