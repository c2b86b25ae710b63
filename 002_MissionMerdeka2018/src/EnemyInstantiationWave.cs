/*
 * A wave that, once activated, repeatedly picks a random prefab and a random spawn point and
 * spawns an enemy from the object pool. It waits a `spawnIntervalRange` interval between spawns
 * until `maxSpawnCount` spawns have been started. Each spawn can show a pooled effect first and
 * delay the enemy by `spawnDelay`. Every enemy's death rechecks all spawned enemies, and the wave
 * reports itself cleared through the base `OnWaveCleared` once all of them are destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy instantiation wave
/// 敌人生成波
/// </summary>
public class EnemyInstantiationWave : EnemyWave {

	// Tba 出生点
	public Transform[] spawnPoints;
	// Tba 出生敌人
	public Enemy[] enemyPrefabs;
	// Tba 初始池大小
	public int initialPoolSize;
	// Tba 出生效果预制（发光那个东西）
	public Transform spawnEffectPrefab;

	// Tba 出生间隔
	public FloatRange spawnIntervalRange = new FloatRange(1f, 2f);
	// Tba 当前出生数
	private float currentSpawnCount;
	// Tba 出生数
	public float maxSpawnCount = 5f;

	// Tba 创建敌人池
	public bool createEnemyPool = true;
	// Tba 等待spawnDelay秒，再生成spawnEffectPrefab
	public float spawnDelay = 0.1f;	// wait 'spawnDelay' seconds before spawn 'spawnEffectPrefab'

	// Tba 敌人出生List
	private List<Enemy> spawnedEnemies = new List<Enemy>();

	/// <summary>
	/// Pools are built in `Start`, before `Activate` starts drawing enemies from them.
	/// </summary>
	void Start ()
	{
		if (createEnemyPool)
		{
			for (int i = 0; i < enemyPrefabs.Length; ++i)
			{
				ObjectPool.CreatePool<Enemy>(enemyPrefabs[i], initialPoolSize);
			}
		}
	}

	public override void Activate()
	{
		base.Activate();

		StartCoroutine(SpawnEnemies());
	}

	IEnumerator SpawnEnemies()
	{
		while (true)
		{
			// `SpawnEnemy` raises `currentSpawnCount` before its first yield, so this check sees
			// each started spawn at once. With the default of 5, five spawns are started.
			if (currentSpawnCount >= maxSpawnCount)
			{
				break;
			}

			Transform spawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
			Enemy enemyPrefab = enemyPrefabs[UnityEngine.Random.Range(0, enemyPrefabs.Length)];

			StartCoroutine(SpawnEnemy(enemyPrefab, spawnPoint.position, spawnPoint.rotation));

			// The explicit `FloatRange`-to-float conversion supplies the wait in seconds.
			yield return new WaitForSeconds((float)spawnIntervalRange);
		}
	}

	IEnumerator SpawnEnemy(Enemy enemyPrefab, Vector3 spawnPosition, Quaternion spawnRotation)
	{
		currentSpawnCount++;

		if (spawnEffectPrefab != null)
		{
			ObjectPool.Spawn<Transform>(spawnEffectPrefab, spawnPosition);
			if (spawnDelay > 0)
			{
				yield return new WaitForSeconds(spawnDelay);
			}
		}

		// The pooled enemy is given its pose, subscribed, activated and reset before it joins the
		// list.
		Enemy enemy = ObjectPool.Spawn<Enemy>(enemyPrefab);
		enemy.transform.position = spawnPosition;
		enemy.transform.rotation = spawnRotation;

		enemy.DeathEvent += OnEnemyDestroyed;

		enemy.gameObject.SetActive(true);

		enemy.ResetStats();

		spawnedEnemies.Add(enemy);
	}

	private void OnEnemyDestroyed(Entity entity, Entity attacker)
	{
		// Nothing counts as cleared until every spawn has finished. Null entries are skipped.
		bool allEnemyCleared = currentSpawnCount >= maxSpawnCount && spawnedEnemies.Count >= currentSpawnCount;
		// Any enemy in the list that is not destroyed keeps the wave uncleared.
		for(int i = 0; i < spawnedEnemies.Count; i++)
		{
			if(spawnedEnemies[i] == null) continue;

			if(!spawnedEnemies[i].isDestroyed)
			{
				allEnemyCleared = false;
				break;
			}
		}

		if(allEnemyCleared)
		{
			// The base method ignores repeat calls once `isCleared` is set.
			OnWaveCleared();
		}
	}

}
