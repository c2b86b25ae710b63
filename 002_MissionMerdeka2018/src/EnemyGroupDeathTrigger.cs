/*
 * Fires one UnityEvent, after an optional delay, once every assigned enemy has been destroyed.
 * Start subscribes to each enemy's death event, and every death rechecks the whole group.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyGroupDeathTrigger : MonoBehaviour
{
    public Enemy[] enemies;
    public UnityEvent enemyGroupDeathEvent;
    public float delayInvoke;

    // Start is called before the first frame update
    private void Start()
    {
        for (var i = 0; i < enemies.Length; i++)
        {
            // Null slots are skipped here and in the check below, so they never hold the group
            // back. If every slot is null, nothing subscribes and the event never fires.
            if (enemies[i] == null)
            {
                continue;
            }

            enemies[i].DeathEvent += OnEnemyDestroyed;
        }
    }

    private void OnEnemyDestroyed(Entity entity, Entity attacker)
    {
        var eventTriggered = true;
        for (var i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
            {
                continue;
            }

            if (!enemies[i].isDestroyed)
            {
                eventTriggered = false;
                break;
            }
        }

        if (eventTriggered)
        {
            // Calls InvokeEvent by name after delayInvoke seconds, so renaming that method breaks
            // this call.
            Invoke("InvokeEvent", delayInvoke);
        }
    }

    private void InvokeEvent()
    {
        enemyGroupDeathEvent.Invoke();
    }
}
