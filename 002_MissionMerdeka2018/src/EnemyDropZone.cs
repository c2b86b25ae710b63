/*
 * Spawns enemies near a player who stands inside this trigger zone, dropping each one from above.
 * The zone's trigger callbacks pick the target. Each frame `Update` checks the spawn caps and the
 * target, then places an enemy on an arc around the player, clamped into the zone collider, and
 * starts `SpawnEnemy`. `spawnedEnemyCount` is the total spawned since the last reset.
 * `existingEnemyCount` counts living enemies and is lowered by each enemy's `DeathEvent`. The
 * objects in `gameObjects` are switched off on `Start` and `OnDisable`, and are switched on one by
 * one when `Trigger` runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 敌人天降区域
/// Enemy drop zone
/// </summary>
public class EnemyDropZone : MonoBehaviour {

	// 引用 References
	[Tooltip("敌人会随机在该区域内生成\nEnemy will spawn within this area")]
	public Collider areaCollider;
	[Tooltip("等候敌人容器\nHolding enemy container")]
	public Transform enemyContainer;

	// 初始化 Initialization
	[Tooltip("第几波敌人\nMaximum enemy wave")]
	public int maxEnemyCount = 10;
	/// <summary>
	/// When true, the cap applies to enemies alive at once, so spawning resumes as they die. When
	/// false, the cap applies to the total spawned, and reaching it makes `Update` call `Trigger`.
	/// </summary>
	[Tooltip("如果开启，会一直生成，直到马克沁击败最大敌人波数一半（向上取整）\nIf enabled, will keep spawning until MK past half of max enemy wave")]
	public bool keepSpawning = true;
	[Tooltip("敌人预制")]
	public Enemy enemyPrefab;
	[Tooltip("激活次数延迟，开启前的等待时间\nActivation delay, free time before the first spawn")]
	public float activationDelay = 0.5f;
	/// <summary>
	/// Wait in seconds after each non-null object that `ActivateGameObjects` switches on.
	/// </summary>
	[Tooltip("什么时间开启(Spawn Point)触发旋转 \nTrigger the beginning(Spawn Point) start rotating")]//激活间隔，即每次激活子物体的间隔
    public float activationInterval = 0.1f;

	// 出生 Spawn
	[Tooltip("敌人生成半径\nEnemy spawn radius")]
	public float spawnRadius = 7f;
	[Tooltip("角度随机范围\nAngle random range")]
	public float spawnAngleRange = 180f;
	[Tooltip("出生最小间隔\nMinimum spawning interval")]
	public float spawnIntervalMin = 0.5f;
	[Tooltip("出生最大间隔\nMaximum spawning interval")]
	public float spawnIntervalMax = 1f;
	// 着陆 Landed
	[Tooltip("着陆高度\nLanding height")]//着陆点距离物体中心点的Y值即着陆点着陆后保持的高度
    public float landedPositionY = 1f;
	// 降落 Descend
	[Tooltip("下降高度\nDecending height")]
	public float descendHeight = 10f;
	[Tooltip("下落时间\nDescending duration")]
	public float descendDuration = 0.5f;
	// 重置 Self Reset
	[Tooltip("自动重置\nSelf Reset")]
	public bool selfReset = false;
	/// <summary>
	/// With 0, `OnTriggerExit` can reset without limit. Otherwise `selfReset` turns off once
	/// `currentResetCount` reaches this value.
	/// </summary>
	[Tooltip("自动重置次数，0无限自动重置\nSelf Reset Count, 0 is infinity")]//用来设置enemyDropzone 重置的次数 如果自动重置为0  则enemydropZone重置则无限次重置
    public int resetCount = 0;

	// Triggering Start
	[Tooltip("是否激活触发启动\n'Is active trigger'")]
    public bool triggerActive = false;

	// Deactivate/Activate gameObjects	//需要激活的物体
	[Tooltip("激活开启的游戏物体\nObjects to activate on start")]
	public GameObject[] gameObjects;

	// 当前获取目标 Current target
	private PlayerEntity currentTarget;

	// Spawn
	private float spawnCountdown;
	/// <summary>
	/// Unlike `existingEnemyCount`, this is never lowered on death, so the total cap holds until a
	/// self reset sets it back to 0.
	/// </summary>
	private int spawnedEnemyCount;
	private int existingEnemyCount;

	// Triggering Start
	private bool isTriggered = false;

	// Self Reset
	private int currentResetCount = 0;

	void Start()
	{
		DeactivateGameObjects();
	}

	void OnDisable()
	{
		DeactivateGameObjects();
	}

	void Update ()
	{
		if(enemyPrefab == null) return;

		// `Trigger` clears `triggerActive`, so calling it here every frame starts the activation
		// coroutine only once.
		if(!keepSpawning && spawnedEnemyCount >= maxEnemyCount)
		{
			if(triggerActive)
			{
				Trigger();
			}

			return;
		}

		if(keepSpawning && existingEnemyCount >= maxEnemyCount)
		{
			return;
		}

		// Once dropped, the target is set again only by a new `OnTriggerEnter`.
		if(currentTarget == null || !currentTarget.gameObject.activeInHierarchy)
		{
			currentTarget = null;
			return;
		}

		if(currentTarget.invisible)
		{
			currentTarget = null;
			return;
		}

		// `spawnCountdown` starts at 0, so the first enemy spawns on the first frame that has a
		// valid target.
		spawnCountdown -= Time.deltaTime;

		if (spawnCountdown <= 0)
		{
			spawnCountdown = UnityEngine.Random.Range(spawnIntervalMin, spawnIntervalMax);

			// The angle is measured from the player's forward axis. With sin on x and cos on z,
			// angle 0 and radius 7 give local (0, 0, 7), straight ahead; angle 90 gives (7, 0, 0),
			// to the player's right.
			float spawnAngle = UnityEngine.Random.Range(-spawnAngleRange, spawnAngleRange);
			Vector3 spawnPosition = new Vector3();
			Bounds adjustedBounds = areaCollider.bounds;
			// A negative `Expand` shrinks the extents by half the amount, pulling each face 0.5
			// units inward so spawns stay inside the collider.
			adjustedBounds.Expand(new Vector3(-1.0f, -1.0f, -1.0f));
			spawnPosition.z = Mathf.Cos(spawnAngle*Mathf.Deg2Rad) * spawnRadius;
			spawnPosition.x = Mathf.Sin(spawnAngle*Mathf.Deg2Rad) * spawnRadius;
			spawnPosition = currentTarget.transform.position + currentTarget.transform.rotation * spawnPosition;
			// Y is set after rotating, so the spawn height is the zone's height plus
			// `landedPositionY`, whatever the player's height.
			spawnPosition.y = transform.position.y + landedPositionY;
			spawnPosition.x = Mathf.Clamp(spawnPosition.x, adjustedBounds.min.x, adjustedBounds.max.x);
            spawnPosition.z = Mathf.Clamp(spawnPosition.z, adjustedBounds.min.z, adjustedBounds.max.z);
			Vector3 directionToTarget = currentTarget.transform.position - spawnPosition;
            // With y zeroed, the enemy turns toward the player only around the vertical axis.
            directionToTarget.y = 0f;
            Quaternion faceTargetRotation = Quaternion.LookRotation(directionToTarget);

			StartCoroutine(SpawnEnemy(spawnPosition, faceTargetRotation));
		}
	}

	IEnumerator SpawnEnemy(Vector3 position, Quaternion rotation)
	{
		// Both counts rise before the drop finishes, so the caps in `Update` include enemies still
		// falling.
		spawnedEnemyCount ++;
		existingEnemyCount ++;

		Enemy enemy = Instantiate(enemyPrefab, position, rotation);
		if(enemyContainer != null)
		{
			enemy.transform.SetParent(enemyContainer);
		}

		enemy.DeathEvent += OnEnemyKilled;

		// `From()` makes the enemy move from `descendHeight` above the landing point down to it.
		// The defaults give a 10-unit drop over 0.5 s.
		Tween tween = enemy.transform.DOMove(position + Vector3.up * descendHeight, descendDuration).From();
		// The enemy stays disabled and cannot be hit until the tween completes.
		enemy.enabled = false;
		enemy.canHit = false;

		yield return tween.WaitForCompletion();

		// The enemy can be destroyed during the drop; Unity's null check covers that.
		if(enemy != null)
		{
			enemy.enabled = true;
			enemy.canHit = true;
		}
	}

	private void OnEnemyKilled(Entity entity, Entity attacker)
	{
		existingEnemyCount --;
	}

	void OnTriggerEnter(Collider otherCollider)
	{
		var target = otherCollider.GetComponent<PlayerEntity>();

		if(target != null && !target.invisible)
		{
			currentTarget = target;
		}
	}

	void OnTriggerExit(Collider otherCollider)
	{
		// Only the current target leaving clears it; other colliders leaving do not.
		if(currentTarget != null && currentTarget.gameObject == otherCollider.gameObject)
		{
			currentTarget = null;
		}

		// Reset count
		if(selfReset && spawnedEnemyCount == maxEnemyCount && existingEnemyCount == 0)
		{
			// A reset needs exactly `maxEnemyCount` spawned and none alive when something leaves.
			// Example with `resetCount` 2: the first and second such exits reset the count, and on
			// the second, `currentResetCount` equals 2 so `selfReset` turns off. With 0 the
			// equality never holds, so resets never stop.
			if(currentResetCount < resetCount || resetCount == 0)
			{
				spawnedEnemyCount = 0;
				currentResetCount ++;

				if(currentResetCount == resetCount)
				{
					selfReset = false;
				}
			}
		}
	}

	private void DeactivateGameObjects()
	{
		for(int i = 0; i < gameObjects.Length; ++i)
		{
			// Null slots are skipped.
			if(gameObjects[i] == null) continue;

			gameObjects[i].SetActive(false);
		}
	}

	private IEnumerator ActivateGameObjects()
	{
		// The first object waits `activationDelay`. Every later one also waits
		// `activationInterval` after the one before it.
		yield return new WaitForSeconds(activationDelay);

		for(int i = 0; i < gameObjects.Length; ++i)
		{
			if(gameObjects[i] == null) continue;

			gameObjects[i].SetActive(true);

			yield return new WaitForSeconds(activationInterval);
		}
	}

	public void Trigger() 
	{
		if(!triggerActive)
		{
			return;
		}

		// Cleared before the coroutine starts, so repeated calls start only one activation pass.
		triggerActive = false;

		StartCoroutine(ActivateGameObjects());
	}
}
