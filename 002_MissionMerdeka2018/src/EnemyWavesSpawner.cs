/*
 * Runs an ordered list of waves. `Start` subscribes to each wave's cleared event, hides the waves
 * and the reward objects, and can trigger at once. Otherwise a player entering the trigger, or
 * another caller, starts it. Each activation waits `waveActivationInterval` before
 * `currentWaveIndex` changes and the wave activates. When a wave clears, `OnWaveCleared` scans all
 * waves. If all are cleared it raises `allWavesClearedEvent` and shows the reward objects after a
 * delay; otherwise it may start the next wave.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// 敌人波次生成器 
/// </summary>
public class EnemyWavesSpawner : MonoBehaviour
{

	// Unity事件
	public UnityEvent allWavesClearedEvent;
	public UnityEvent newWaveStartedEvent;

	// 敌人波次
	public EnemyWave[] waves;
	// 物体在全部敌人消灭后激活
	public GameObject[] objectsToActivateOnCleared;

	// 触发 开启
	public bool triggerOnStart;
	// 触发后生成第一波敌人的等候时间(单位：秒)
	public float waveActivationInterval = 0.5f;
	// 全部波次清除后 等待的时间（单位：秒）  该时间段过后激活物体
	public float objectsActivationDelay = 1f;

	//在当前波次被处理完后是否生成下一波次的敌人
	public bool spawnNextWaveOnWaveCleared = true;

	// 是否激活
	public bool isTriggered { get; private set; }
	//当前波次的ID=0
	public int currentWaveIndex { get; private set; }
	// 统计全部敌人是否全部歼灭
	public bool isAllWavesCleared { get; private set; }
	// 上一波次生成的时间
	public float lastSpawnTime { get; private set; }

	// 总波次数=waves的数组长度
	public int totalWaveCount
	{
		// Counts null slots as well.
		get { return waves.Length; }
	}
	/// <summary>
	/// 注册波次侦听器并停用所有波次
	/// 停用清除后才激活的物体
	/// 如果开启了triggerOnStart，则激活第一波
	/// </summary>
	void Start()
	{
		currentWaveIndex = 0; // 首个激活的波次

		// 激活侦听器
        for (int i = 0; i < waves.Length; i++)
        {
            if (waves[i] == null)
            {
                continue;
            }

            // Each non-null wave is subscribed and then hidden until its turn.
            waves[i].WaveClearedEvent += OnWaveCleared;
            waves[i].Deactivate(); 
        }

		// 停用全部清除后才激活的物体
		for (int i = 0; i < objectsToActivateOnCleared.Length; ++i)
		{
			if (objectsToActivateOnCleared[i] == null)
			{
				continue;
			}

			objectsToActivateOnCleared[i].SetActive(false);
		}

		if (triggerOnStart)
		{
			Trigger();	// 自动生成激活第一波
		}
	}

	/// <summary>
	/// 激活 生成第一波敌人
	/// </summary>
	public void Trigger()
	{
		if (isTriggered)
			return;

		// Set before the delayed activation, so further `Trigger` calls or player entries cannot
		// start wave 0 twice.
		isTriggered = true;

		StartCoroutine(ActivateWave(0));
	}

	/// <summary>
	/// 激活 生成下一波敌人
	/// </summary>
	public void ActivateNextWave()
	{
		StartCoroutine(ActivateWave(currentWaveIndex + 1));
	}

	// 等候waveActivationInterval秒后激活指定波次
	IEnumerator ActivateWave(int waveIndex)
	{
		// An index past the end ends quietly, so `ActivateNextWave` after the last wave does
		// nothing.
		if (waveIndex < 0 || waveIndex >= waves.Length)
			yield break;

		// 记录本次刷怪激活的时间
		lastSpawnTime = Time.time;

		// During this wait `currentWaveIndex` still holds the previous wave, so an
		// `ActivateNextWave` call made now targets the same next index.
		if(waveActivationInterval > 0)
		{
			yield return new WaitForSeconds(waveActivationInterval); 
		}

		// 开始激活刷怪波次
		currentWaveIndex = waveIndex;
		// A null slot is skipped by moving on to the following wave, and each skip waits the
		// interval again.
		if (waves[currentWaveIndex] == null)
		{
			ActivateNextWave();
			yield break;
		}
		waves[currentWaveIndex].Activate();


		// Invoke event
		if (newWaveStartedEvent != null)
		{
			newWaveStartedEvent.Invoke();
		}
	}

	// 玩家进入触发区域时激活
	void OnTriggerEnter(Collider otherCollider)
	{
		if (isTriggered)
			return;

		PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
		if (player != null) 
		{
			Trigger ();
		}
	}
	
	// 当前波次被处理完时的判断
	void OnWaveCleared()
	{
		// Null slots count as cleared, so an all-null or empty array counts as fully cleared.
		bool allWavesCleared = true;

		for (int i = 0; i < waves.Length; i++)
		{
			if (waves[i] == null)
			{
				continue;
			}

			if (!waves[i].isCleared)
			{
				allWavesCleared = false;
				break;
			}
		}

		// check if all waves are cleared
		// do something if all waves are cleared
		if (allWavesCleared)
		{
			isAllWavesCleared = true;

			OnAllWavesCleared();
		}
		// else activate next wave
		else
		{
			// When false, later waves start only through external `ActivateNextWave` calls, such
			// as the scheduler's.
			if (spawnNextWaveOnWaveCleared)
			{
				ActivateNextWave();
			}
		}
	}

	void OnAllWavesCleared()
	{
		if (allWavesClearedEvent != null)
		{
			allWavesClearedEvent.Invoke();
		}

		// 等候objectsActivationDelay秒后激活所有物体
		StartCoroutine(CoroutineExtensions.WaitFor(this, objectsActivationDelay, () => 
		{
			for (int i = 0; i < objectsToActivateOnCleared.Length; ++i)
			{
				if (objectsToActivateOnCleared[i] == null)
				{
					continue;
				}

				objectsToActivateOnCleared[i].SetActive(true);
			}
		}));
	}

	// 从子物体中分配波次组件
	[ContextMenu("Assign Waves")]
	void AssignWaves()
	{
		// `GetComponentsInChildren` includes this object and only active components, in hierarchy
		// order.
		waves = GetComponentsInChildren<EnemyWave>();
	}

}
