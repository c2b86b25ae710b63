/*
 * Base class for playable events. Subclasses supply the Play coroutine, and the flags tell
 * GameEventManager whether to refuse replays, whether to queue the object at Start, and whether to
 * destroy it after it ends.
 */
using System.Collections;
using UnityEngine;

public abstract class GameEventObject : MonoBehaviour
{
    public bool playOneTimeOnly = false;
    public bool playOnStart = false;

    public abstract IEnumerator Play();      

    public bool destroyOnEnded = true;

    protected virtual void Start()
    {
        if (playOnStart)
        {
            Singleton<GameEventManager>.instance.PlayEvent(this);
        }
    }

    public virtual void OnEventStarted() { }
    public virtual void OnEventEnded() {}

    /// <summary>
    /// Queues this instance; nothing happens if it is already waiting in the queue.
    /// </summary>
    public void PlayEvent()
    {
        Singleton<GameEventManager>.instance.PlayEvent(this);
    }
}
