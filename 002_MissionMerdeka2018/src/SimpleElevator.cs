/*
 * Elevator that moves to a stop point at a constant speed with a tween.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SimpleElevator : ElevatorBase
{
    public float speed = 5f;
    public Ease movementEaseType = Ease.Linear;

    private Tween movementTween;

    protected override void StopMovement()
    {
        base.StopMovement();

        // Kill movement tween
        if(movementTween != null)
            movementTween.Kill();
    }

    public override bool IsMoving()
    {
        if(movementTween != null && movementTween.IsPlaying())
            return true;

        return false;
    }

    protected override IEnumerator UpdateMovement(int stopPointIndex)
    {
        Transform targetStopPoint = stopPoints[stopPointIndex];

        // Speed-based, so speed is units per second and travel time depends on the distance.
        movementTween = transform.DOMove(targetStopPoint.position, speed, false).SetSpeedBased(true).SetEase(movementEaseType)
            .OnUpdate(UpdatePositionDelta);

        // The coroutine ends when the tween stops playing, including after StopMovement kills it.
        while(movementTween.IsPlaying())
            yield return null;
    }
}
