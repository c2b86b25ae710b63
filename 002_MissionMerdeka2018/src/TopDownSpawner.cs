/*
 * Keyboard test spawner that places a pooled prefab in front of the main camera relative to a
 * target. Space picks a randomized viewport spot near the screen centre, and A uses the fixed
 * viewport point in bakarSpawnPoint. Both paths work in viewport coordinates, where z is the
 * distance from the camera, and convert back to world space.
 */
using UnityEngine;

public class TopDownSpawner : MonoBehaviour
{
    public Transform target;
    public GameObject prefab;
    public Vector3 bakarSpawnPoint;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            SpawnSomethingRandomly();
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            SpawnSomethingRandomly(false);
        }
    }

    #region Methods

    private void SpawnSomethingRandomly(bool spawnRandomly = true)
    {
        var position = Camera.main.WorldToViewportPoint(target.position);
        if (spawnRandomly)
        {
            position = RandomizeSpawnPosition(position);
        }
        else
        {
            position = PinpointSpawnPosition(position);
        }

        var clampedPosition = Camera.main.ViewportToWorldPoint(position);
        ObjectPool.Spawn(prefab, clampedPosition);
    }

    private Vector3 RandomizeSpawnPosition(Vector3 onScreenPosition)
    {
        var thisPosition = onScreenPosition;
        thisPosition.x += Random.Range(-0.6f, 0.6f);
        thisPosition.y += Random.Range(-0.6f, 0.6f);
        // The int overload of Random.Range excludes its upper bound, so the spawn lands 20 to 39
        // units deeper than the target.
        thisPosition.z += Random.Range(20, 40);

        // The clamp outweighs the ±0.6 jitter, so x always ends between 0.4 and 0.6 and y between
        // 0.3 and 0.5. For example, a target at x 0.5 jittered to 0.9 spawns at 0.6.
        thisPosition.x = Mathf.Clamp(thisPosition.x, 0.4f, 0.6f);
        thisPosition.y = Mathf.Clamp(thisPosition.y, 0.3f, 0.5f);

        return thisPosition;
    }

    private Vector3 PinpointSpawnPosition(Vector3 onScreenPosition)
    {
        var thisPosition = bakarSpawnPoint;
        // Depth is bakarSpawnPoint.z plus the target's distance from the camera; x and y come from
        // bakarSpawnPoint alone.
        thisPosition.z += onScreenPosition.z;

        thisPosition.x = Mathf.Clamp(thisPosition.x, 0.2f, 0.8f);
        thisPosition.y = Mathf.Clamp(thisPosition.y, 0.2f, 0.7f);

        return thisPosition;
    }

    #endregion
}
