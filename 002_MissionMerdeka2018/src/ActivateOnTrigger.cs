/*
 * Switches a set of scene objects on, or off when deactivate is set, as a collider passes through
 * this trigger. The onEnter flag picks whether entering or leaving fires it. Normally only a
 * collider carrying PlayerEntity counts, while canTriggeredByNonPlayer lets any collider count.
 */
using UnityEngine;

/// <summary>
/// Activates (or deactivates) the given objects on trigger.
/// </summary>
public class ActivateOnTrigger : MonoBehaviour
{
    public GameObject[] objects;
    public bool deactivate;
    public bool canTriggeredByNonPlayer;
    public bool onEnter = true;

    void OnTriggerEnter(Collider otherCollider)
    {
        // With canTriggeredByNonPlayer set, any collider fires it and the PlayerEntity lookup is
        // skipped.
        if (canTriggeredByNonPlayer && onEnter)
        {
            ActivateObject();
            return;
        }

        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null && onEnter)
        {
            ActivateObject();
        }
    }

    void OnTriggerExit(Collider otherCollider)
    {
        if (canTriggeredByNonPlayer && !onEnter)
        {
            ActivateObject();
            return;
        }

        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null && !onEnter)
        {
            ActivateObject();
        }
    }

    void ActivateObject()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            // Null slots are skipped, so emptied references in the array do no harm.
            if (objects[i] == null)
            {
                continue;
            }
            objects[i].SetActive(!deactivate);
        }
    }
}
