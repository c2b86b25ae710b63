/*
 * Follows paths from a Pathfinding Seeker: SeekPath requests a path, and OnPathCompleted stores it
 * when the seeker's callback delivers it. The owner must call UpdateMover regularly, which
 * advances a waypoint index as targetMover comes near the current waypoint. The class never moves
 * targetMover itself; callers steer toward GetCurrentWaypoint and stop when reachedPathEnd is set.
 */
using UnityEngine;
using Pathfinding;

public class AstarPathMover : MonoBehaviour
{
    public Seeker seeker;
    public Transform targetMover;

    /// <summary>
    /// The distance is compared squared, so with 0.2 a waypoint counts as reached once the squared
    /// distance drops below 0.04.
    /// </summary>
    public float pickNextWaypointDistance = 0.2f;
    public bool reachedPathEnd { get; private set; }
    public bool ignoreWaypointPosiitionY;

    private int currentWaypointIndex;
    private Path currentPath;

    /// <summary>
    /// targetMover falls back to this object's own transform when none is assigned.
    /// </summary>
    void Start()
    {
        if (targetMover == null)
        {
            targetMover = transform;
        }
    }

    /// <summary>
    /// The callback is subscribed only while the component is enabled, so paths that finish while
    /// it is disabled are not stored.
    /// </summary>
    void OnEnable()
    {
        if (seeker != null)
        {
            seeker.pathCallback += OnPathCompleted;
        }
    }

    void OnDisable()
    {
        if (seeker != null)
        {
            seeker.pathCallback -= OnPathCompleted;
        }
    }

    public bool HasPath()
    {
        return currentPath != null;
    }

    public Vector3 GetCurrentWaypoint()
    {
        if (currentPath != null &&
            currentWaypointIndex >= 0 &&
            currentWaypointIndex < currentPath.vectorPath.Count)
        {
            return currentPath.vectorPath[currentWaypointIndex];
        }

        // Returned when there is no path or the index is out of range.
        return Vector3.zero;
    }

    public void SeekPath(Vector3 start, Vector3 end)
    {
        var path = ABPath.Construct(start, end, null);
        // NNConstraint.None applies no filtering when start and end are matched to graph nodes.
        path.nnConstraint = NNConstraint.None;
        // The request is asynchronous, so currentPath remains the old path until OnPathCompleted
        // runs.
        seeker.StartPath(path);

        reachedPathEnd = false;
    }

    public void CancelCurrentPath()
    {
        // A request already in flight can still arrive later and set a new path.
        currentPath = null;
        reachedPathEnd = false;
    }

    public void UpdateMover()
    {
        if (currentPath == null)
        {
            return;
        }

        var currentWaypoint = currentPath.vectorPath[currentWaypointIndex];
        var dir = currentWaypoint - targetMover.position;
        
        if (ignoreWaypointPosiitionY)
        {
            // With this option, height differences are ignored, so a waypoint above or below the
            // mover still counts as reached.
            dir.y = 0f;
        }
        
        // For a three-point path, the index moves 0, 1, 2 and then stays at 2. reachedPathEnd
        // becomes true once the mover is within range of the last point.
        if (dir.sqrMagnitude < Mathf.Pow(pickNextWaypointDistance, 2f))
        {
            if (currentWaypointIndex < currentPath.vectorPath.Count - 1)
            {
                currentWaypointIndex++;
            }
            else if (currentWaypointIndex == currentPath.vectorPath.Count - 1)
            {
                reachedPathEnd = true;
            }
        }
    }

    void OnPathCompleted(Path path)
    {
        // A failed path leaves any previous path and its index in place.
        if (path.error)
        {
            return;
        }

        currentPath = path;
        currentWaypointIndex = 0;
        reachedPathEnd = false;
    }
}
