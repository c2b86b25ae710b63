/*
 * Turns a value into pooled cron pickups, choosing prefabs greedily from largest to smallest
 * value. Each pickup is flung out from the origin at a random upward tilt of up to spawnAngleRange
 * and a random force. Start sorts the prefabs by value, and until then SpawnCron does nothing.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

public class LootManager : Singleton<LootManager> 
{
	#region Inspector Variables
	public float spawnForceMin = 10.0f;
	public float spawnForceMax = 30.0f;
	public float spawnAngleRange = 30.0f;
	public float spawnRadius = 0.5f;
	
	public Cron[] cronPrefabs;
	#endregion
	
	#region Member Variables
	private List<Cron> orderedCronPrefebs;
	#endregion
	
	#region Unity Methods
	private void Start() 
	{
		orderedCronPrefebs = cronPrefabs.OrderBy(i => i.value).ToList();
	}
	#endregion
	
	#region Methods
	public void SpawnCron(Vector3 origin, int value)
	{
		if(orderedCronPrefebs == null)
		{
			return;
		}
		
		int remainingValue = value;
		while(remainingValue > 0)
		{
			Cron spawnCron = null;
			// The largest prefab not above the remainder wins; e.g. values 1, 5 and 10 with 17
			// spawn 10, 5, 1 and 1. A remainder smaller than every prefab ends the loop and is not
			// spawned.
			for(int i = orderedCronPrefebs.Count - 1; i >= 0; --i)
			{
				int cronValue = orderedCronPrefebs[i].value;
				if(cronValue <= remainingValue)
				{
					spawnCron = orderedCronPrefebs[i];
					remainingValue -= cronValue;
					break;
				}
			}
			
			// Nothing small enough is left to spawn
			if(spawnCron == null)
			{
				break;
			}
			
			// Spawn the actual cron
			Cron spawned = ObjectPool.Spawn(spawnCron);
			
			// Calculate a random direction
			Vector3 spawnRandomDirection = Quaternion.Euler(new Vector3()
			{
				x = Random.Range(-spawnAngleRange, spawnAngleRange),
				z = Random.Range(-spawnAngleRange, spawnAngleRange)
			}) * Vector3.up;
			
			// Spawn that cron
			Vector3 spawnPosition = origin + spawnRandomDirection * spawnRadius;
			
			// Randomize force to pop the cron
			spawned.transform.position = spawnPosition;
			float force = Random.Range(spawnForceMin, spawnForceMax);
			// The push runs along the tilted direction; with spawnRadius zero the offset, and so
			// the push direction, becomes zero.
			Vector3 forceDirection = (spawnPosition - origin).normalized;
			spawned.AddForce(forceDirection * force, ForceMode.Force);
		}
	}
	#endregion
}
