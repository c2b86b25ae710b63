using UnityEngine;

// This component automatically recycles the game object after
// a user-specified amount of time has passed.
public class AutoRecycle : MonoBehaviour
{
    public float duration;
    private float elapsed;
    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed > duration)
        {
            // Reset before recycling so a reused object waits the full duration again.
            elapsed = 0;
            ObjectPool.Recycle(gameObject);
        }
    }
}
