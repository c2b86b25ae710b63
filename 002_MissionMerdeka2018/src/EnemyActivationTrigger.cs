/*
 * Keeps a list of GameObjects inactive until a visible PlayerEntity enters this trigger or
 * Trigger() is called, then turns them on one at a time in a coroutine. A spawn effect is played
 * first for objects on the Enemy layer. isTriggered is never reset, so activation happens at most
 * once per component. Disabling the component hides all the listed objects again.
 */
using System.Collections;
using UnityEngine;

public class EnemyActivationTrigger : MonoBehaviour
{
    public GameObject[] enemies;
    public Transform spawnEffectPrefab;

    public float activationInterval = 0.3f;
    public float activationDelay = 0.1f;
    public float spawnDelay = 0.1f;

    /// <summary>
    /// This one-shot latch is shared by Trigger and OnTriggerEnter, so either path starts the
    /// coroutine only once.
    /// </summary>
    private bool isTriggered;

    private void Start()
    {
        DeactivateEnemies();
    }

    private void OnDisable()
    {
        DeactivateEnemies();
    }

    public void Trigger()
    {
        if (isTriggered)
        {
            return;
        }
        isTriggered = true;
        StartCoroutine(ActivateEnemies());
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        if (isTriggered)
        {
            return;
        }
        var entity = otherCollider.GetComponent<PlayerEntity>();
        // An invisible player passes through without triggering the activation.
        if (entity != null && !entity.invisible)
        {
            Trigger();
        }
    }

    private void DeactivateEnemies()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
            {
                continue;
            }
            enemies[i].SetActive(false);
        }
    }
    
    private IEnumerator ActivateEnemies()
    {
        // Timing with the defaults, all on the Enemy layer: wait 0.1 s, then each object waits 0.1
        // s after its effect and 0.3 s after activation, so object k appears at 0.2 + 0.4k seconds
        // (0.2, 0.6, 1.0, …).
        yield return new WaitForSeconds(activationDelay);

        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
            {
                continue;
            }
            // Objects on other layers skip both the effect and spawnDelay and are activated
            // straight away.
            if (spawnEffectPrefab != null && enemies[i].layer == LayerMask.NameToLayer("Enemy"))
            {
                ObjectPool.Spawn(spawnEffectPrefab, enemies[i].transform.position);
                yield return new WaitForSeconds(spawnDelay);
            }
            enemies[i].SetActive(true);
            // WaitForSeconds still yields at least one frame even when the interval is 0.
            yield return new WaitForSeconds(activationInterval);
        }
    }

    /// <summary>
    /// Draws a line in the Scene view from each listed object to this trigger so the links are
    /// visible in the editor.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (enemies != null && enemies.Length > 0)
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i] == null)
                {
                    continue;
                }
                Debug.DrawLine(enemies[i].transform.position, transform.position);
            }
        }
    }
}
