using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// An elevator moving between stop points and carrying the entities standing on it. Subclasses
/// move it in UpdateMovement and call UpdatePositionDelta as it moves.
/// </summary>
public abstract class ElevatorBase : ObjectCarrier
{
    public List<Transform> stopPoints = new List<Transform>();
    public Door door;

    public UnityEvent onMovementStarted = new UnityEvent();
    public UnityEvent onStopPointReached = new UnityEvent();

    private Coroutine movementCoroutine;
    private Vector3 previousPosition;

    public int currentStopPointIndex { get; protected set; }

    protected override void Start()
    {
        previousPosition = transform.position;

        base.Start();
    }

    public int GetStopPointIndex(Transform stopPoint)
    {
        return stopPoints.IndexOf(stopPoint);
    }

    public void SwitchDoor(bool isOpened)
    {
        if (door != null)
        {
            door.isOpened = isOpened;
        }
    }

    public virtual bool IsMoving()
    {
        return movementCoroutine != null;
    }

    /// <summary>
    /// Starts the ride to the stop point; onMovementStarted is raised now and onStopPointReached
    /// on arrival.
    /// </summary>
    public void GoToStopPoint(int stopPointIndex)
    {
        if (stopPointIndex < 0 || stopPointIndex >= stopPoints.Count)
        {
            return;
        }

        StopMovement();
        movementCoroutine = StartCoroutine(Moving(stopPointIndex));
    }

    /// <summary>
    /// Places the elevator on the stop point at once, carrying its passengers there.
    /// </summary>
    public void GoToStopPointImmediately(int stopPointIndex)
    {
        if (stopPointIndex < 0 || stopPointIndex >= stopPoints.Count)
        {
            return;
        }

        StopMovement();
        transform.position = stopPoints[stopPointIndex].position;
        UpdatePositionDelta();
        currentStopPointIndex = stopPointIndex;
    }

    protected virtual void StopMovement()
    {
        if (movementCoroutine != null)
        {
            StopCoroutine(movementCoroutine);
            movementCoroutine = null;
        }
    }

    protected abstract IEnumerator UpdateMovement(int stopPointIndex);

    /// <summary>
    /// Moves the passengers by however far the elevator moved since the last call.
    /// </summary>
    protected void UpdatePositionDelta()
    {
        Vector3 positionDelta = transform.position - previousPosition;
        previousPosition = transform.position;

        MovePassengers(positionDelta);
    }

    private IEnumerator Moving(int stopPointIndex)
    {
        previousPosition = transform.position;

        if (onMovementStarted != null)
        {
            onMovementStarted.Invoke();
        }

        yield return StartCoroutine(UpdateMovement(stopPointIndex));

        UpdatePositionDelta();
        currentStopPointIndex = stopPointIndex;
        movementCoroutine = null;

        if (onStopPointReached != null)
        {
            onStopPointReached.Invoke();
        }
    }
}
