/*
 * A carrier platform that, while canMove is set, steps toward the waypoint mover's current
 * waypoint on each Update. It then carries its passengers by the same distance it moved.
 */
using UnityEngine;

public class MovingPlatform : ObjectCarrier
{
    public enum LoopType
    {
        Yoyo,
        Restart,
    }

    public WaypointMover waypointMover;
    public float speed = 0.1f;
    public bool canMove = true;

    private Vector3 previousPosition;
    private Vector3 positionDelta;

    public bool reachedWaypoint { get; protected set; }

    protected override void Start()
    {
        previousPosition = transform.position;

        base.Start();
    }

	protected virtual void Update()
	{
        if (!canMove)
            return;

        if (waypointMover != null)
        {
            waypointMover.UpdatMover();
            Transform currentWaypoint = waypointMover.GetCurrentWaypoint();

            Vector3 direction = currentWaypoint.position - transform.position;

            // Within pickNextWaypointDistance the platform snaps onto the waypoint. For example, a
            // distance of 0.5 means the squared length is compared against 0.25.
            if (direction.sqrMagnitude <= Mathf.Pow(waypointMover.pickNextWaypointDistance, 2))
            {
                transform.position = currentWaypoint.position;
                reachedWaypoint = true;
            }
            else
            {
                transform.position += direction.normalized * speed * GameTime.deltaTime;
                reachedWaypoint = false;
            }
        }

		// While canMove is set, the delta is taken on every update even without a waypoint mover,
		// so passengers also follow movement made by other code.
		positionDelta = transform.position - previousPosition;
		previousPosition = transform.position;

		// Move passenger
		MovePassengers(positionDelta);
	}

    public void ToggleCanMove(bool canMove)
    {
        this.canMove = canMove;
    }
}
