/*
 * An animated door that can route opening or closing through a game event instead of changing
 * state at once. When the matching flag is set and the state would change, isOpened hands the
 * request to GenericGameEventPlayer.PlayDoorOpenEvent. Otherwise it stores the state and drives
 * the animator bool, and on opening it activates the listed objects and plays the open sound.
 */
using UnityEngine;

public class GenericDoor : Door
{
    public Animator animator;
    public bool playDoorOpenEvent = true;
    public bool playDoorCloseEvent;
    public GameObject[] objectsToActivateOnOpened;
    public AudioClip openSound;

    /// <summary>
    /// Hashed once so each animator update avoids a string lookup.
    /// </summary>
    readonly int AnimParam_IsOpened = Animator.StringToHash("isOpened");

    public override bool isOpened
    {
        get
        {
            return base.isOpened;
        }
        set
        {
            if (playDoorOpenEvent && !isOpened && value)
            {
                GenericGameEventPlayer.PlayDoorOpenEvent(this, value);
            }
            else
            if (playDoorCloseEvent && isOpened && !value)
            {
                GenericGameEventPlayer.PlayDoorOpenEvent(this, value);
            }
            else
            {
                base.isOpened = value;
                PlayDoorAnimation();
                if (isOpened && objectsToActivateOnOpened != null)
                {
                    for (int i = 0; i < objectsToActivateOnOpened.Length; ++i)
                    {
                        objectsToActivateOnOpened[i].SetActive(true);
                    }
                }
                if (isOpened && openSound != null)
                {
                    AudioManager.PlaySoundAtPoint(openSound, transform.position);
                }
            }
        }
    }

    protected override void Start()
    {
        // Both event flags are cleared during base.Start so any isOpened assignment made there
        // applies directly without playing events, then the flags are restored.
        bool tmpPlayDoorOpenEvent = playDoorOpenEvent;
        bool tmpPlayDoorCloseEvent = playDoorCloseEvent;
        playDoorOpenEvent = false;
        playDoorCloseEvent = false;
        base.Start();
        playDoorOpenEvent = tmpPlayDoorOpenEvent;
        playDoorCloseEvent = tmpPlayDoorCloseEvent;
    }

    protected virtual void PlayDoorAnimation()
    {
        if (animator != null)
        {
            animator.SetBool(AnimParam_IsOpened, isOpened);
        }
    }
}
