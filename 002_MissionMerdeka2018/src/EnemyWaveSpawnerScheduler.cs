/*
 * Drives an `EnemyWavesSpawner` by elapsed time while the game is started and not paused. Each
 * entry of `waveSpawnTimeList` is the wait before the wave with that index. The first expiry calls
 * `Trigger`, and later ones call `ActivateNextWave`.
 */
using UnityEngine;

/// <summary>
/// 时间表波敌刷怪  
/// </summary>
public class EnemyWaveSpawnerScheduler : MonoBehaviour {

	// 开头时间
	public float[] waveSpawnTimeList;

	private float elapsedTime;

	void Start()
	{
		elapsedTime = 0f;
	}

	void Update ()
	{
		if(Singleton<GameManager>.instance.isPaused || Singleton<GameManager>.instance.gameState != GameState.Started)
		{
			return;
		}

		if(enemyWavesSpawner.isAllWavesCleared)
		{
			return;
		}

		elapsedTime += Time.deltaTime;

		float timeToSpawnNextWave = GetTimeToSpawnNextWave();

		if(elapsedTime > timeToSpawnNextWave)
		{
			// The timer restarts at each activation, so the entries are gaps between waves, not
			// absolute times. For example, [0, 5, 10] starts wave 0 on the first running frame,
			// wave 1 five seconds later, and wave 2 ten seconds after that.
			elapsedTime = 0f;

			if(!enemyWavesSpawner.isTriggered)
			{
				enemyWavesSpawner.Trigger();
			}
			else
			{
				enemyWavesSpawner.ActivateNextWave();
			}
		}
	}

	// 计算距离下一波刷怪激活的时间
	private float GetTimeToSpawnNextWave()
	{
		float time = 0f;

		int nextWaveIndex = 0;
		// Before the spawner is triggered the next wave is index 0. After that it is the index
		// following `currentWaveIndex`, and any index outside the list waits 0.
		if(enemyWavesSpawner.isTriggered)
		{
			nextWaveIndex = enemyWavesSpawner.currentWaveIndex + 1;
		}

		if(nextWaveIndex >= 0 && nextWaveIndex < waveSpawnTimeList.Length)
		{
			time = waveSpawnTimeList[nextWaveIndex];
		}

		return time;
	}

	// Initialization
	public EnemyWavesSpawner enemyWavesSpawner;
}
