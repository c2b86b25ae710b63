using UnityEngine;

/// <summary>
/// Triggers "Death" on entity that entered this trigger.
/// </summary>
public class DeadTrigger : MonoBehaviour
{
    /// <summary>
    /// Kills any Entity that enters, the player included, with no filter.
    /// </summary>
    void OnTriggerEnter(Collider otherCollider)
    {
        Entity entity = otherCollider.GetComponent<Entity>();
        if (entity != null)
        {
            entity.Kill();
        }
    }
}
