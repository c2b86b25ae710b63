/*
 * Sends this object back to ObjectPool when a collider enters, or, with onEnter off, when it
 * leaves. Only colliders carrying PlayerEntity count unless canTriggeredByNonPlayer is set, in
 * which case any collider fires it.
 */
using UnityEngine;

/// <summary>
/// Recycles this object when the player (or any object, if allowed) enters or exits the trigger.
/// </summary>
public class DestroyOnTrigger : MonoBehaviour
{
    public bool deactivate;
    public bool canTriggeredByNonPlayer;
    public bool onEnter = true;

    void OnTriggerEnter(Collider otherCollider)
    {
        // Any collider suffices here, so the PlayerEntity lookup is skipped.
        if (canTriggeredByNonPlayer && onEnter)
        {
            ObjectPool.Recycle(gameObject);
            return;
        }

        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null && onEnter)
        {
            ObjectPool.Recycle(gameObject);
        }
    }

    void OnTriggerExit(Collider otherCollider)
    {
        if (canTriggeredByNonPlayer && !onEnter)
        {
            ObjectPool.Recycle(gameObject);
            return;
        }

        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null && !onEnter)
        {
            ObjectPool.Recycle(gameObject);
        }
    }
}
