/*
 * After hitting an entity, the drone's velocity is scaled by
 * velocityReductionMultiplierOnCollision. For idleDurationAfterCollision seconds afterwards,
 * movement requests are dropped before the base velocity update runs. With the defaults, a hit at
 * 10 s halves speed and suppresses driving until 10.5 s.
 */
using UnityEngine;

public class EnemyCodeLightWheeler : EnemyCodeDrone
{
    public float idleDurationAfterCollision = 0.5f;
    public float velocityReductionMultiplierOnCollision = 0.5f;

    float lastCollisionTime;

    protected override void OnCollidedWithEntity (Entity entity, Vector3 contactPoint)
    {
        base.OnCollidedWithEntity(entity, contactPoint);

        velocity *= velocityReductionMultiplierOnCollision;

        lastCollisionTime = Time.time;
    }

    protected override void UpdateVelocity ()
    {
        if (shouldMove)
        {
            if (Time.time - lastCollisionTime < idleDurationAfterCollision) shouldMove = false;
        }            

        base.UpdateVelocity();
    }
}
