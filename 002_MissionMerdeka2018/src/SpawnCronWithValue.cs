/*
 * When the player enters the trigger, spawns a pooled CronBlock at the first child's position. The
 * block's value is read from a FloatGetter, scaled, and offset by baseValue, and larger values
 * select the gold or platinum prefab.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SpawnCronWithValue : MonoBehaviour
{
    public CronBlock cronBlock;
    public CronBlock cronBlockGold;
    public CronBlock cronBlockPlatinum;
    public FloatGetter floatSource;
    public int baseValue;

    /// <summary>
    /// Keeps values saved under the old capitalised field name.
    /// </summary>
    [FormerlySerializedAs("CeilingBeforeMultiply")]
    public bool ceilingBeforeMultiply = true;
    public float multiplier = 1;
    public bool deactivateOnTriggered = true;
    private Vector3 spawnPosition;

    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        // Example: a source of 12.3 with multiplier 1.5 gives 13 * 1.5 = 19.5, cut to 19, with
        // ceiling first, or 18.45, cut to 18, without it. This runs before the player check, so it
        // runs for any collider.
        var value = (int)((ceilingBeforeMultiply ? Mathf.CeilToInt(floatSource.GetFloat()) : floatSource.GetFloat()) * multiplier);
        spawnPosition = gameObject.transform.GetChild(0).position;
        var player = otherCollider.GetComponent<PlayerEntity>();

        if (player == null)
        {
            return;
        }

        // Tiers: up to 100 is plain, 101 to 500 is gold, above 500 is platinum. baseValue is added
        // afterwards and does not affect the tier.
        CronBlock spawnedBlock = value <= 100 ? cronBlock : (value > 100 && value <= 500) ? cronBlockGold : cronBlockPlatinum;
        var newCron = ObjectPool.Spawn<CronBlock>(spawnedBlock, spawnPosition);
        newCron.value = value + baseValue;

        if (deactivateOnTriggered)
        {
            gameObject.SetActive(false);
        }
    }
}
