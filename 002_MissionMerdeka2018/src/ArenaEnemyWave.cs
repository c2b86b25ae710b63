/*
 * Runs one wave: each spawn entry gets its own coroutine that waits out its delay and then asks
 * ArenaEnemyManager to spawn the enemy. The wave marks itself finished once no spawn is pending
 * and no tracked enemy is alive. Initialize must be called before Run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaEnemyWave : MonoBehaviour
{
    private List<Enemy> enemies = new List<Enemy>();
    private int pendingSpawnCount;

    public EnemyWaveInfo enemyWaveInfo { get; protected set; }
    public virtual bool isFinished { get; protected set; }

    #region Core Functions
    public void Initialize(EnemyWaveInfo enemyWaveInfo)
    {
        this.enemyWaveInfo = enemyWaveInfo;
        this.isFinished = false;
    }

    public IEnumerator Run()
    {
        // Positions and rotations are resolved against the current platform before any spawn
        // coroutine reads them.
        var platform = ArenaPlatformManager.instance.currentPlatform;
        var spawnInfoList = enemyWaveInfo.spawnInfoList;
        enemyWaveInfo.SetSpawnInfoPositionRotation(platform);
        // Set before the coroutines start, so deaths during staggered spawning can't finish the
        // wave early; for example, with 3 entries, killing the first two before the third spawns
        // leaves the count at 1.
        pendingSpawnCount = spawnInfoList.Length;
        for (int i = 0; i < spawnInfoList.Length; i++)
        {
            var spawnInfo = spawnInfoList[i];
            StartCoroutine(SpawnEnemy(spawnInfo));
        }
        // Run returns at once, and completion is signalled only through isFinished.
        yield break;
    }
    #endregion

    private IEnumerator SpawnEnemy(EnemySpawnInfo spawnInfo)
    {
        if(spawnInfo.delay > 0f)
        {
            yield return new WaitForSeconds(spawnInfo.delay);
        }

        var enemy = ArenaEnemyManager.instance.SpawnEnemy(spawnInfo.enemyId, spawnInfo.spawnPosition, spawnInfo.spawnAngles, spawnInfo.method);
        // Decremented only after the spawn call returns.
        pendingSpawnCount--;
        enemies.Add(enemy);
        enemy.DeathEvent += OnEnemyDestroyed;
    }

    private void OnEnemyDestroyed(Entity entity, Entity attacker)
    {
        var enemy = entity as Enemy;
        enemies.Remove(enemy);

        // An enemy still waiting out its spawn delay is not gone; entries that are null or already destroyed are.
        var isAllDestroyed = pendingSpawnCount == 0;
        for (int i = 0; i < enemies.Count; i++)
        {
            if(enemies[i] != null && !enemies[i].isDestroyed)
            {
                isAllDestroyed = false;
                break;
            }
        }

        if(isAllDestroyed)
        {
            OnAllEnemiesDestroyed();
        }
    }

    private void OnAllEnemiesDestroyed()
    {
        this.isFinished = true;
    }

}
