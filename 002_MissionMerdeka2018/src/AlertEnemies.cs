/*
 * When the player enters this trigger, the listed enemies turn toward the player's position and
 * take the player as their current target. Colliders without PlayerEntity are ignored. With
 * excludeDisguise set, a collider carrying DisguiseIdentity is ignored as well. With
 * deactivateOnTriggered set, the trigger object turns itself off afterwards, so it alerts only
 * once.
 */
using UnityEngine;

/// <summary>
/// This class alerts the enemies that it is holding to trigger.
/// </summary>
public class AlertEnemies : MonoBehaviour
{
    public GenericEnemy[] enemies;
    public bool excludeDisguise;
    public bool deactivateOnTriggered = true;

    void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity target = otherCollider.gameObject.GetComponent<PlayerEntity>();
        if (target == null)
        {
            return;
        }
        if (excludeDisguise)
        {
            DisguiseIdentity disguiseIdentity = otherCollider.gameObject.GetComponent<DisguiseIdentity>();
            if (disguiseIdentity != null)
            {
                return;
            }
        }
        Vector3 pos = target.transform.position;
        foreach (var enemy in enemies)
        {
            // Null enemies and enemies inactive in the hierarchy are left alone.
            if (enemy == null || !enemy.gameObject.activeInHierarchy)
            {
                continue;
            }
            enemy.LookAt(pos, true);
            enemy.SetCurrentTarget(target);
        }
        if (deactivateOnTriggered)
        {
            gameObject.SetActive(false);
        }
    }
}
