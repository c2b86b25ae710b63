/*
 * Raises an inspector event carrying the Entity that entered the trigger, then by default turns
 * this object off so it fires only once.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable subclass so that an event with an Entity argument can be set up in the inspector.
/// </summary>
[System.Serializable]
public class TriggerEnterEntityEvent : UnityEvent<Entity> { }

public class PlayerActionTriggerEnemyTarget : MonoBehaviour
{
    public TriggerEnterEntityEvent triggerEnterEvent;
    public bool deactivateOnTriggered = true;

    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        var entity = otherCollider.GetComponent<Entity>();

        if (entity != null)
        {
            if (triggerEnterEvent != null)
            {
                triggerEnterEvent.Invoke(entity);
            }

            // Colliders without an Entity are ignored and leave the trigger active.
            if (deactivateOnTriggered)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
