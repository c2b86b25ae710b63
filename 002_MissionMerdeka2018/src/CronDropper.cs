using UnityEngine;

/// <summary>
/// This class represents a object that is holding a cron.
/// When dropped, it spawns a cron of random value on the current spot.
/// </summary>
public class CronDropper : MonoBehaviour
{
    public int valueMin = 1;
    public int valueMax = 5;

    public void Drop()
    {
        if (Singleton<LootManager>.instance == null)
        {
            return;
        }
        // Random.Range with ints excludes the maximum, so adding 1 makes valueMax reachable.
        // Example: 1 and 5 give 1 to 5.
        int value = Random.Range(valueMin, valueMax + 1);
        Singleton<LootManager>.instance.SpawnCron(transform.position, value);
    }
}
