/*
 * A wave that hides its Enemy list when deactivated and, when activated, turns the enemies on one
 * by one with an optional pooled spawn effect. It subscribes to every enemy's DeathEvent once in
 * Start. After each death it checks the whole list and calls OnWaveCleared when every non-null
 * enemy reports isDestroyed. Zero delays are skipped instead of yielded, because WaitForSeconds(0)
 * would still cost a frame.
 */
using System.Collections;
using UnityEngine;

public class EnemyActivationWave : EnemyWave
{
    public Enemy[] enemies;
    public Transform spawnEffectPrefab;

    public float activationInterval = 0.3f;
    public float activationDelay = 0.1f;
    public float spawnDelay = 0.1f;

    private void Start()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
            {
                continue;
            }
            // Subscribing in Start rather than in Activate attaches each handler once, even if the
            // wave is activated several times.
            enemies[i].DeathEvent += OnEnemyDestroyed;
        }
    }

    public override void Deactivate()
    {
        // The base wave logic runs before the enemies are hidden; Activate keeps the same
        // base-first order before starting the coroutine.
        base.Deactivate();

        DeactivateEnemies();
    }

    public override void Activate()
    {
        base.Activate();

        StartCoroutine(ActivateEnemies());
    }

    private void DeactivateEnemies()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
            {
                continue;
            }
            enemies[i].gameObject.SetActive(false);
        }
    }

    private IEnumerator ActivateEnemies()
    {
        if (activationDelay > 0)
        {
            yield return new WaitForSeconds(activationDelay);
        }
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
            {
                continue;
            }
            // Unlike EnemyActivationTrigger, there is no layer check: every non-null enemy gets
            // the effect when a prefab is set.
            if (spawnEffectPrefab != null)
            {
                ObjectPool.Spawn(spawnEffectPrefab, enemies[i].transform.position);
                if (spawnDelay > 0)
                {
                    yield return new WaitForSeconds(spawnDelay);
                }
            }
            enemies[i].gameObject.SetActive(true);
            if (activationInterval > 0)
            {
                yield return new WaitForSeconds(activationInterval);
            }
        }
    }

    private void OnEnemyDestroyed(Entity entity, Entity attacker)
    {
        // Example: with three enemies, the first two deaths each find a living enemy and exit
        // early; the third death finds none and clears the wave. Null slots are ignored.
        bool shouldFinish = true;
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
            {
                continue;
            }
            if (!enemies[i].isDestroyed)
            {
                shouldFinish = false;
                break;
            }
        }
        if (shouldFinish)
        {
            OnWaveCleared();
        }
    }

    /// <summary>
    /// An editor context-menu action that fills the list from Enemy components on this object and
    /// its children; with the default arguments, inactive children are left out.
    /// </summary>
    [ContextMenu("Assign Enemies")]
    private void AssignEnemies()
    {
        enemies = GetComponentsInChildren<Enemy>();
    }
}
