/*
 * A mech model that holds references to its firing point, effects, upper-body rotator and foot
 * points. Two foot-landing handlers each spawn a pooled dust effect at the matching foot point,
 * using that point's rotation, and a pooled footstep audio source at the point's position. Each
 * spawn is skipped when its prefab is unassigned, but the foot points themselves must be assigned.
 */
using UnityEngine;

public class EntityModel_CTechMech : EntityModel
{
    public ParticleSystem machineGunFiringEffect;
    public Transform machineGunFiringPoint;

    public Transform upperPartRotator;

    public ParticleSystem[] dashBoosterEffects;

    public Transform landDustSpawnPoint_Left;
    public Transform landDustSpawnPoint_Right;
    public Transform landDustPrefab;
    public AudioSource footstepSoundSourcePrefab;

    public void OnFootLanded_Left()
    {
        if (landDustPrefab != null)
        {
            // The dust uses the foot point's rotation so it lines up with the foot; the sound only
            // needs a position.
            ObjectPool.Spawn(landDustPrefab, landDustSpawnPoint_Left.position, landDustSpawnPoint_Left.rotation);
        }

        if (footstepSoundSourcePrefab != null)
        {
            ObjectPool.Spawn(footstepSoundSourcePrefab, landDustSpawnPoint_Left.position);
        }
    }

    public void OnFootLanded_Right()
    {
        if (landDustPrefab != null)
        {
            ObjectPool.Spawn(landDustPrefab, landDustSpawnPoint_Right.position, landDustSpawnPoint_Right.rotation);
        }

        if (footstepSoundSourcePrefab != null)
        {
            ObjectPool.Spawn(footstepSoundSourcePrefab, landDustSpawnPoint_Right.position);
        }
    }
}
