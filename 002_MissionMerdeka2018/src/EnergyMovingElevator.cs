/*
 * A moving-platform elevator that plays a forward or backward particle effect for its travel
 * direction. It only starts when its platform, if energy-driven, is activated, and it can stop the
 * effects on arrival.
 */
using UnityEngine;

public class EnergyMovingElevator : MovingPlatformElevator
{
    public ParticleSystem effectForward;
    public ParticleSystem effectBackward;
    public bool shouldStopEffectOnReachedEnd = true;

    protected override void Start()
    {
        base.Start();

        // Both effects are cleared at startup so neither shows before the first trip.
        effectForward.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        effectBackward.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }

    public override void StartElevator()
    {
        EnergyMovingPlatform energyMovingPlatform = movingPlatform as EnergyMovingPlatform;
        if (energyMovingPlatform != null && !energyMovingPlatform.isActivated)
        {
            return;
        }
        // A platform that can already move is mid-trip, so a second start request is ignored.
        if (movingPlatform.canMove)
        {
            return;
        }

        base.StartElevator();

        if (movingPlatform.waypointMover.directionSign == 1)
        {
            effectForward.Play();
        }
        if (movingPlatform.waypointMover.directionSign == -1)
        {
            effectBackward.Play();
        }
    }

    protected override void OnMovingPlatformReachedEnd()
    {
        // End reports are ignored while the platform is not moving.
        if (!movingPlatform.canMove)
        {
            return;
        }

        base.OnMovingPlatformReachedEnd();
        if (shouldStopEffectOnReachedEnd)
        {
            effectForward.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            effectBackward.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
    }
}
