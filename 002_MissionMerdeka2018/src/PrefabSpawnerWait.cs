/*
 * Spawns like a pooled spawner but after a delay. Each Spawn starts a coroutine that waits one
 * second, creates the pool on first use if createObjectPool is set, and then spawns prefab at this
 * object's pose at that moment.
 */
using UnityEngine;
using System.Collections;

public class PrefabSpawnerWait : MonoBehaviour
{
    public Transform prefab;
    public int initialPoolSize;

    public bool createObjectPool = true;

    private bool isInitialized;

    private void Initialize()
    {
        isInitialized = true;

        if (createObjectPool)
        {
            ObjectPool.CreatePool(prefab, initialPoolSize);
        }
    }

    public void Spawn()
    {
        StartCoroutine("WaitForSpawn");
    }

    IEnumerator WaitForSpawn()
    {
        yield return new WaitForSeconds(1);

        if (!isInitialized)
        {
            Initialize();
        }

        ObjectPool.Spawn(prefab, transform.position, transform.rotation);
    }

 
}
