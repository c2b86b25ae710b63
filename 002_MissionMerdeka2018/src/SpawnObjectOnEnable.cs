/*
 * On each enable, takes an instance from the pool at this object's position, rotation and local
 * scale, and can move it under the parent and onto the parent's position.
 */
using UnityEngine;

public class SpawnObjectOnEnable : MonoBehaviour
{
    public Transform prefab;
    public Transform parent;

    void OnEnable()
    {
        var instance = ObjectPool.Spawn<Transform>(prefab, transform.position, transform.rotation);
        instance.localScale = transform.localScale;

        if (parent != null)
        {
            instance.SetParent(parent);
            instance.position = parent.position;
        }
    }
}
