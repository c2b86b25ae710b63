/*
 * Spawns prefab from the object pool at this object's position and rotation on each Spawn call. On
 * the first call it creates the pool with initialPoolSize if createObjectPool is set.
 */
using UnityEngine;

public class PrefabSpawner : MonoBehaviour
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
        if (!isInitialized)
        {
            Initialize();
        }

        ObjectPool.Spawn(prefab, transform.position, transform.rotation);
    }
}
