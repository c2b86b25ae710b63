/*
 * Queues the named event at Awake, at Start or after the first fixed update, then deactivates its
 * own GameObject.
 */
using System.Collections;
using UnityEngine;

public class GameEventPlayer : MonoBehaviour
{
    public string eventName;

    public PlayTime playTime;

    public enum PlayTime
    {
        Awake, Start, WaitForFixedUpdate
    }

    void Awake()
    {
        if (playTime == PlayTime.Awake)
        {
            PlayEvent();
        }
    }

    IEnumerator Start()
    {
        if (playTime == PlayTime.Start)
        {
            PlayEvent();
            yield break;
        }

        // Reached only for the Awake and WaitForFixedUpdate settings; with Awake the object was
        // deactivated in Awake, so Unity does not run Start until it is reactivated.
        yield return new WaitForFixedUpdate();

        if (playTime == PlayTime.WaitForFixedUpdate)
        {
            PlayEvent();
            yield break;
        }
    }

    void PlayEvent()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        
        Singleton<GameEventManager>.instance.PlayEvent(eventName, null);

        // Deactivating after queuing stops this component from queuing the event again while the
        // object stays inactive.
        gameObject.SetActive(false);
    }
}
