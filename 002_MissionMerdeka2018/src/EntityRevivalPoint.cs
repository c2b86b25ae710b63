/*
 * Revives the listed entities after they die. Start makes each one deactivate instead of being
 * destroyed and subscribes to its death. Each death starts a coroutine that waits, then moves the
 * entity to a random revival point, reactivates it and resets its stats.
 */
using UnityEngine;
using System.Collections;

public class EntityRevivalPoint : MonoBehaviour
{	
	[SerializeField]
	private Entity[] entities;
	[SerializeField]
	private Transform[] revivalPoints;
	[SerializeField]
	private Transform revivalSpawnEffectPrefab;
	
	private float lastRevivalTime;
	[SerializeField]
	private float revivalDelay = 3f;
	[SerializeField]
	private float minRevivalInterval = 3f;

	private void Start()
	{		
		for(int i=0; i<entities.Length; i++){
			var entity = entities[i];
			if(entity != null){
				entity.destructionMethod = EntityDestructionMethod.Deactivate;
				entity.DeathEvent += OnEntityDeath;
			}
		}
	}

	private void OnEntityDeath(Entity entity, Entity attacker)
	{
		// The coroutine runs on this component, not on the entity, so it keeps going while the
		// dead entity is inactive.
		StartCoroutine(DelayReviveEntity(entity, revivalDelay));
	}

	private IEnumerator DelayReviveEntity(Entity entity, float delay)
	{
		yield return new WaitForSeconds(delay);

		if(entity == null)
			yield break;

		// Revivals of all entities are spaced at least minRevivalInterval apart. Example: with a
		// 3s delay and a 3s interval, two deaths at the same moment revive at about 3s and 6s.
		while (Time.time - lastRevivalTime < minRevivalInterval)
		{
			yield return null;
		}


		lastRevivalTime = Time.time;

		// Integer Random.Range excludes its upper bound, so the index stays within revivalPoints.
		Transform revivalPoint = revivalPoints[Random.Range(0, revivalPoints.Length)];
		entity.transform.position = revivalPoint.position;    
        entity.transform.rotation = revivalPoint.rotation;  

		entity.gameObject.SetActive(true);
		entity.ResetStats();
		
		if(revivalSpawnEffectPrefab != null)
		{
			ObjectPool.Spawn<Transform>(revivalSpawnEffectPrefab, entity.transform.position);
		}
	}
}
