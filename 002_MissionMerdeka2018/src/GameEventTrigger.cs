/*
 * Plays a game event when a player enters this trigger, either at once or after a realtime delay.
 * An assigned GameEventObject takes priority over eventName. A named event is played with
 * OnGameEventInitialization as its callback, which subclasses can override.
 */
using UnityEngine;
using System.Collections;

public class GameEventTrigger : MonoBehaviour
{
    public string eventName;
    public GameEventObject eventObject;

    public float delay;
    public bool deactivateOnTriggered = true;

    protected virtual void OnTriggerEnter(Collider otherCollider)
    {       
        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
        if (player != null)
        {
            if (delay <= 0f)
            {
                TriggerEvent();
            }
            else
            {
                StartCoroutine(DelayTriggerEvent(delay));
            }
        }
    }

    private IEnumerator DelayTriggerEvent(float delay)
    {
        // Realtime waiting, so the delay still passes when timeScale is zero.
        yield return new WaitForSecondsRealtime(delay);

        TriggerEvent();
    }

    public virtual void TriggerEvent()
    {
        // Also guards direct callers, such as the enemy alert handler in a subclass. With
        // deactivateOnTriggered set, the event therefore plays at most once.
        if (!gameObject.activeInHierarchy)
            return;

        if (eventObject != null)
        {
            Singleton<GameEventManager>.instance.PlayEvent(eventObject);
        }
        else
        {
            if (!string.IsNullOrEmpty(eventName))
            {
                Singleton<GameEventManager>.instance.PlayEvent(eventName, OnGameEventInitialization);
            }
        }

        if (deactivateOnTriggered)
            gameObject.SetActive(false);
    }

    protected virtual void OnGameEventInitialization(GameEventObject eventObject)
    {

    }

    protected virtual void OnDrawGizmos()
    {
        
    }

}
