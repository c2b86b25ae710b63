/*
 * UpdatMover only chooses the index; moving the object toward GetCurrentWaypoint is left to
 * whoever calls it each frame. Arrival is measured from this object's own position. During a wait,
 * the chosen index is held in nextWaypointIndex until idleElapsedTime reaches waitDuration, and
 * only then becomes current.
 */
using System;
using UnityEngine;

/// <summary>
/// Picks the waypoint of path that its object should head for: once within
/// pickNextWaypointDistance of the current one it waits waitDuration (isIdle), then moves on in
/// directionSign. At an end it stops (reachedEnd, ReachedEndEvent), turns back (Yoyo) or starts
/// over (Restart).
/// </summary>
public class WaypointMover : MonoBehaviour
{
    public enum LoopType
    {
        None,
        Yoyo,
        Restart,
    }

    public WaypointPath path;
    public LoopType loopType = LoopType.None;
    public float pickNextWaypointDistance = 0.1f;
    public float waitDuration;
    /// <summary>
    /// 1 walks toward higher indexes and -1 toward lower ones; Yoyo flips its sign at each end.
    /// </summary>
    public int directionSign = 1;
    public int currentWaypointIndex;

    public event Action ReachedEndEvent;

    private float idleElapsedTime;
    private int nextWaypointIndex;

    public bool isIdle { get; private set; }

    public bool reachedEnd { get; private set; }

    public Transform GetCurrentWaypoint()
    {
        if (path == null || path.waypoints.Count == 0)
        {
            return null;
        }

        // The clamp is written back, so an out-of-range index set from outside, or left over after
        // the path shrank, is corrected here.
        currentWaypointIndex = Mathf.Clamp(currentWaypointIndex, 0, path.waypoints.Count - 1);
        return path.waypoints[currentWaypointIndex];
    }

    public void SetNearestWaypointAsCurrent()
    {
        if (path == null || path.waypoints.Count == 0)
        {
            return;
        }

        float nearestSqrDistance = float.MaxValue;
        for (int i = 0; i < path.waypoints.Count; i++)
        {
            float sqrDistance = (path.waypoints[i].position - transform.position).sqrMagnitude;
            if (sqrDistance < nearestSqrDistance)
            {
                nearestSqrDistance = sqrDistance;
                currentWaypointIndex = i;
            }
        }

        // Clears the idle and end state, so movement resumes toward the chosen waypoint at once
        // and any pending nextWaypointIndex is dropped.
        isIdle = false;
        reachedEnd = false;
    }

    public void UpdatMover()
    {
        Transform currentWaypoint = GetCurrentWaypoint();
        if (currentWaypoint == null)
        {
            return;
        }

        if (isIdle)
        {
            idleElapsedTime += Time.deltaTime;
            if (idleElapsedTime >= waitDuration)
            {
                isIdle = false;
                currentWaypointIndex = nextWaypointIndex;
            }
            return;
        }

        Vector3 offset = currentWaypoint.position - transform.position;
        // Compares squared distances to avoid a square root, e.g. 0.1 becomes 0.01.
        if (offset.sqrMagnitude > pickNextWaypointDistance * pickNextWaypointDistance)
        {
            return;
        }

        int count = path.waypoints.Count;
        int next = currentWaypointIndex + directionSign;

        if (next < 0 || next >= count)
        {
            if (loopType == LoopType.Yoyo)
            {
                directionSign = -directionSign;
                // E.g. with 4 waypoints at index 3 moving +1, next 4 is out of range, so the sign
                // becomes -1 and next becomes 2; with a single waypoint the clamp keeps next at 0.
                next = Mathf.Clamp(currentWaypointIndex + directionSign, 0, count - 1);
            }
            else if (loopType == LoopType.Restart)
            {
                // E.g. with 4 waypoints, moving +1 from index 3 starts over at 0, and moving -1
                // from index 0 starts over at 3.
                next = directionSign > 0 ? 0 : count - 1;
            }
            else
            {
                // The event fires once per arrival; the index stays at the end, so later calls
                // return here until the index, direction or loop type changes.
                if (!reachedEnd)
                {
                    reachedEnd = true;
                    if (ReachedEndEvent != null)
                    {
                        ReachedEndEvent();
                    }
                }
                return;
            }
        }

        reachedEnd = false;

        // With no wait, the index advances in the same call that reached the waypoint.
        if (waitDuration > 0f)
        {
            isIdle = true;
            idleElapsedTime = 0f;
            nextWaypointIndex = next;
        }
        else
        {
            currentWaypointIndex = next;
        }
    }
}
