/*
 * Player weapon that, on action button down and once the cooldown has passed, takes the scratch
 * prefab from the current level's stats and spawns it at an offset rotated by the weapon's
 * rotation, facing the same way.
 */
using UnityEngine;

public class CatWeapon : PlayerWeapon
{
    public Vector3 scratchPositionOffset;
    public CatWeaponLevelStats[] statsList;

    public float scratchInterval = 1f;

    float lastScratchTime;

    public override void OnActionButtonDown()
    {
        // lastScratchTime starts at 0, so no scratch can happen until game time exceeds
        // scratchInterval.
        if ((Time.time - lastScratchTime) > scratchInterval)
        {
            Scratch();
        }
    }

    public override void OnActionButtonPressed()
    {
    }

    public override void OnActionButtonUp()
    {
    }

    public override void Cancel()
    {
    }

    void Scratch()
    {
        lastScratchTime = Time.time;

        CatWeaponLevelStats currentStats = LevelStatsUtility.GetCurrentStats(statsList, level);

        CatScratch scratchInstance = ObjectPool.Spawn(currentStats.scratchPrefab);
        scratchInstance.transform.position = transform.position + (transform.rotation * scratchPositionOffset);
        scratchInstance.transform.rotation = transform.rotation;
    }
}
