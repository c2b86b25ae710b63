/*
 * Opens a door once every listed enemy is destroyed. Start subscribes to each enemy's death event,
 * and each death rechecks the whole list.
 */
using UnityEngine;

public class EnemyDoorKeeper : MonoBehaviour
{
    public Door door;
    public Enemy[] enemies;

    private void Start()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
                continue;

            enemies[i].DeathEvent += OnEnemyDestroyed;
        }
    }

    /// <summary>
    /// Null entries are skipped, so they never keep the door shut. The first enemy found not
    /// destroyed ends the check early.
    /// </summary>
    private void OnEnemyDestroyed(Entity entity, Entity attacker)
    {
        bool open = true;
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
                continue;

            if (!enemies[i].isDestroyed){
                open = false;
                break;
            }
        }
        if(open)
            door.isOpened = true;
    }

    /// <summary>
    /// In the editor, draws red lines from the door to each listed enemy while this object is
    /// selected.
    /// </summary>
    private void OnDrawGizmosSelected() {
        if(enemies == null)
            return;

        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
                continue;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(door.transform.position, enemies[i].transform.position);
        }        
    }
}
