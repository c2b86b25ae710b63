/*
 * Spawns arena enemies from prefabs registered per EnemyId, scales each one's maximum HP by the
 * current round index, points generic enemies at the selected player, and reveals them either
 * after a spawn effect or by dropping them from above. The EnemyId lookup is built in Start, but
 * GetEnemyPrefab builds it lazily if a caller arrives first. The reveal coroutines run on this
 * manager, so each enemy's entrance depends on this component staying active.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

using UnityEngine;

public class ArenaEnemyManager : Singleton<ArenaEnemyManager>
{
    public Enemy[] enemyPrefabs;
    public Transform enemyContainer;

    public Transform spawnEffectPrefab;

    public float spawnDelay = 0.1f;
    public float enemyDropdownHeight = 10f;
    public float enemyDropdownDuration = 1f;

    public bool overrideEnemyTargetDetectionRange = true;
    public float enemyTargetDetectionRange = 100f;
    public bool shouldToggleEnemyAlertIcon;

    public UpgradeInfo enemyHPUpgradeInfo;

    private Dictionary<EnemyId, Enemy> enemyPrefabLookup;

    private void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        SetUpEnemyPrefabLookup();
    }

    private void SetUpEnemyPrefabLookup()
    {
        enemyPrefabLookup = new Dictionary<EnemyId, Enemy>();
        foreach (var enemyPrefab in enemyPrefabs)
        {
            // Prefabs sharing an enemyId overwrite each other, so the last one in enemyPrefabs
            // wins.
            enemyPrefabLookup[enemyPrefab.enemyId] = enemyPrefab;
        }
    }

    /// <summary>
    /// An id with no registered prefab gets Vector3.zero.
    /// </summary>
    public Vector3 GetEnemySpawnPositionOffset(EnemyId enemyId)
    {
        var enemyPrefab = GetEnemyPrefab(enemyId);
        if(enemyPrefab != null)
        {
            return enemyPrefab.spawnPositionOffset;
        }
        else
        {
            return Vector3.zero;
        }
    }

    public Enemy GetEnemyPrefab(EnemyId enemyId)
    {
        Enemy prefab = null;
        // Lets callers that run before Start still resolve prefabs.
        if (enemyPrefabLookup == null)
        {
            SetUpEnemyPrefabLookup();
        }

        // TryGetValue leaves prefab null for an unknown id, which SpawnEnemy treats as spawning
        // nothing.
        enemyPrefabLookup.TryGetValue(enemyId, out prefab);
        return prefab;
    }

    public Enemy SpawnEnemy(EnemyId enemyId, Vector3 position, Vector3 angles, EnemySpawnMethod spawnMethod)
    {
        var enemyPrefab = GetEnemyPrefab(enemyId);
        if (enemyPrefab == null)
        {
            return null;
        }

        var enemy = ObjectPool.Spawn(enemyPrefab);
        enemy.transform.SetParent(enemyContainer, false);
        enemy.transform.position = position;
        enemy.transform.eulerAngles = angles;

        enemy.DeathEvent += OnEnemyDestroyed;

        // HP comes from the upgrade table at the current round index, with the prefab's hpMax as
        // the base value, and is assigned before ResetStats is called.
        var hp = enemyHPUpgradeInfo.GetCostForLevel(ArenaLevelManager.instance.currentRoundIndex, enemyPrefab.hpMax);
        enemy.hpMax = hp;
        enemy.ResetStats();

        // Only GenericEnemy instances get the detection range, the alert-icon setting and an
        // initial target; other Enemy types skip these steps.
        var genericEnemy = enemy as GenericEnemy;
        if(genericEnemy != null)
        {
            if(overrideEnemyTargetDetectionRange)
            {
                genericEnemy.SetTargetDetectionRange(enemyTargetDetectionRange);
            }
            genericEnemy.shouldToggleAlertIconOnTargetDetected = this.shouldToggleEnemyAlertIcon;
        }

        // Outside play mode the enemy is placed and configured, but no target is set and no reveal
        // coroutine starts.
        if(Application.isPlaying)
        {
            var playerEntity = PlayerCharactersManager.instance.selectedPlayer;
            if (genericEnemy != null && playerEntity != null && !playerEntity.isDestroyed)
            {
                genericEnemy.SetCurrentTarget(playerEntity);
            }

            // Spawn methods other than these two start no reveal coroutine.
            if(spawnMethod == EnemySpawnMethod.Default)
            {
                StartCoroutine(SpawnEnemy_Instant(enemy));
            }
            else if(spawnMethod == EnemySpawnMethod.Dropdown)
            {
                StartCoroutine(SpawnEnemy_Dropdown(enemy));
            }
        }

        return enemy;
    }

    /// <summary>
    /// With a spawn effect, the enemy is hidden, the effect appears at its position, and the enemy
    /// is shown again after spawnDelay; without one it is simply activated.
    /// </summary>
    private IEnumerator SpawnEnemy_Instant(Enemy enemy)
    {
        if(spawnEffectPrefab != null)
        {
            enemy.gameObject.SetActive(false);
            ObjectPool.Spawn(spawnEffectPrefab, enemy.transform.position);

            if(spawnDelay > 0)
            {
                yield return new WaitForSeconds(spawnDelay);
            }
        }

        enemy.gameObject.SetActive(true);
    }

    private IEnumerator SpawnEnemy_Dropdown(Enemy enemy)
    {
        // From() makes the tween start enemyDropdownHeight above the spawn position and end at it;
        // for example, spawned at y=0 with height 10, the enemy falls from y=10 to y=0 over
        // enemyDropdownDuration.
        var tween = enemy.transform.DOMove(enemy.transform.position + Vector3.up * enemyDropdownHeight, enemyDropdownDuration).From();

        // The enemy stays inactive and cannot be hit while it falls.
        enemy.enabled = false;
        enemy.canHit = false;
        yield return tween.WaitForCompletion();

        // Unity's null check covers an enemy destroyed during the fall.
        if(enemy != null)
        {
            enemy.enabled = true;
            enemy.canHit = true;
        }
    }

    /// <summary>
    /// Removes only this manager's subscription.
    /// </summary>
    private void OnEnemyDestroyed(Entity entity, Entity attacker)
    {
        entity.DeathEvent -= OnEnemyDestroyed;
    }

}
