using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of prefabs: Spawn takes an inactive instance from the prefab's pool (or makes
/// a new one) and activates it; Recycle deactivates an instance and returns it to its pool.
/// </summary>
public static class ObjectPool
{
    private static readonly Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();
    // Every instance the pools made, with the prefab whose pool it returns to.
    private static readonly Dictionary<GameObject, GameObject> instancePrefabs = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Makes the prefab's pool with initialPoolSize inactive instances, unless the pool exists.
    /// </summary>
    public static void CreatePool(GameObject prefab, int initialPoolSize = 0)
    {
        if (prefab == null || pooledObjects.ContainsKey(prefab))
        {
            return;
        }

        List<GameObject> pool = new List<GameObject>();
        pooledObjects.Add(prefab, pool);

        for (int i = 0; i < initialPoolSize; i++)
        {
            GameObject obj = Object.Instantiate(prefab);
            obj.SetActive(false);
            instancePrefabs[obj] = prefab;
            pool.Add(obj);
        }
    }

    public static void CreatePool<T>(T prefab, int initialPoolSize = 0) where T : Component
    {
        CreatePool(prefab.gameObject, initialPoolSize);
    }

    public static GameObject Spawn(GameObject prefab)
    {
        return Spawn(prefab, null, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, null, position, Quaternion.identity);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Spawn(prefab, null, position, rotation);
    }

    /// <summary>
    /// Placed at the parent's origin.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// With a parent, position and rotation are local to it.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        CreatePool(prefab);
        List<GameObject> pool = pooledObjects[prefab];

        GameObject obj = null;
        // Instances destroyed while pooled (e.g. by a scene change) are dropped.
        while (obj == null && pool.Count > 0)
        {
            obj = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }

        if (obj == null)
        {
            obj = parent != null ? Object.Instantiate(prefab, parent) : Object.Instantiate(prefab, position, rotation);
            instancePrefabs[obj] = prefab;
        }
        else
        {
            obj.transform.SetParent(parent, false);
        }

        if (parent != null)
        {
            obj.transform.localPosition = position;
            obj.transform.localRotation = rotation;
        }
        else
        {
            obj.transform.position = position;
            obj.transform.rotation = rotation;
        }

        obj.SetActive(true);
        return obj;
    }

    public static T Spawn<T>(T prefab) where T : Component
    {
        return Spawn(prefab.gameObject).GetComponent<T>();
    }

    public static T Spawn<T>(T prefab, Vector3 position) where T : Component
    {
        return Spawn(prefab.gameObject, position).GetComponent<T>();
    }

    public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        return Spawn(prefab.gameObject, position, rotation).GetComponent<T>();
    }

    public static T Spawn<T>(T prefab, Transform parent) where T : Component
    {
        return Spawn(prefab.gameObject, parent).GetComponent<T>();
    }

    /// <summary>
    /// An object that did not come from a pool is destroyed instead; one already in its pool is
    /// left there.
    /// </summary>
    public static void Recycle(GameObject obj)
    {
        GameObject prefab;
        if (!instancePrefabs.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }

        List<GameObject> pool = pooledObjects[prefab];
        if (pool.Contains(obj))
        {
            return;
        }

        // Unparented, so the pooled object outlives whatever it was attached to.
        obj.transform.SetParent(null, false);
        obj.SetActive(false);
        pool.Add(obj);
    }
}
