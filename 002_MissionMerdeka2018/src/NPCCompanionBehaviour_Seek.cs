/*
 * A companion that walks agent toward a target using an AstarPathMover on the same GameObject.
 * Update requests a new path at most every repathInterval seconds and advances the mover each
 * frame. It steers agent on the XZ plane toward the current waypoint until agent is within
 * reachTargetDistance of target. If agent drifts past maxDistanceFromTarget, the base death
 * handling respawns and reactivates it. The target can come from a PlayerSpawner, either at Awake
 * or on PlayerSpawnedEvent.
 */
using UnityEngine;

public class NPCCompanionBehaviour_Seek : NPCCompanionBehaviour
{
    public Transform target;
    public Transform originalTarget;
    public PlayerSpawner targetPlayerSpawner;

    protected AstarPathMover mover;

    protected float lastSeekPathTime;
    public float repathInterval = 0.5f;
    public float reachTargetDistance = 1f;
    public float minDistanceToMove = 0.1f;
    public float maxDistanceFromTarget = 10f;

    protected bool shouldSeek = true;

    public bool reachedTarget { get; protected set; }

    void Awake()
    {
        if (targetPlayerSpawner != null)
        {
            if (targetPlayerSpawner.playerEntity != null)
            {
                // Handles a player that spawned before this Awake; otherwise the event delivers it
                // later.
                OnTargetPlayerSpawned(targetPlayerSpawner.playerEntity);
            }
            else
            {
                targetPlayerSpawner.PlayerSpawnedEvent += OnTargetPlayerSpawned;
            }
        }
    }

    public override void Activate()
    {
        base.Activate();

        // Each activation resets target to originalTarget, undoing any ChangeTarget. If
        // originalTarget is null, target becomes null and Update does nothing.
        target = originalTarget;

        shouldSeek = true;

        // Wires the mover only when it or its targetMover is missing. agent must be non-null here,
        // since agent.transform is read before the null check below.
        if (mover == null || mover.targetMover == null)
        {
            mover = GetComponent<AstarPathMover>();
            mover.targetMover = agent.transform;
        }

        if (agent != null)
        {
            agent.canControl = true;
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    protected virtual void OnDisable()
    {

    }

    protected virtual void Update()
    {
        // While paused nothing updates, including lastSeekPathTime, so a repath can follow right
        // after resuming.
        if (Singleton<GameManager>.instance.isPaused) { return; }

        if (target == null || !target.gameObject.activeInHierarchy)
        {
            return;
        }

        if (agent == null || !agent.gameObject.activeInHierarchy)
        {
            return;
        }

        if (shouldSeek)
        {
            // This drift check uses full 3D distance, unlike the planar checks below, and runs
            // only while shouldSeek is true.
            if (Vector3.Distance(agent.transform.position, target.transform.position) > maxDistanceFromTarget)
            {
                // The base handler sets shouldSpawnNew and calls this class's Activate, so a new
                // companion may spawn and target resets to originalTarget before ChangeTarget
                // runs.
                OnCompanionDeathEvent();
                if (originalTarget != null)
                {
                    ChangeTarget(originalTarget);
                }
                return;
            }
        }

        if (mover == null || mover.targetMover == null)
        {
            mover = GetComponent<AstarPathMover>();
            mover.targetMover = agent.transform;
        }

        // With repathInterval 0.5, a path is requested at most about twice a second. The first
        // request comes once Time.time exceeds 0.5, because lastSeekPathTime starts at 0.
        if (Time.time - lastSeekPathTime > repathInterval)
        {
            lastSeekPathTime = Time.time;
            mover.SeekPath(agent.transform.position, target.position);
        }

        mover.UpdateMover();

        {
            Vector3 diff = target.position - agent.transform.position;
            diff.y = 0;
            // y is zeroed and squared lengths are compared, so height is ignored. With
            // reachTargetDistance 1, a target 0.8 units away horizontally and 3 units above counts
            // as reached.
            reachedTarget = diff.sqrMagnitude <= Mathf.Pow(reachTargetDistance, 2);
        }

        if (!reachedTarget && mover.HasPath())
        {
            Vector3 diff = mover.GetCurrentWaypoint() - agent.transform.position;
            diff.y = 0;

            float diffSqrMag = diff.sqrMagnitude;

            // Within minDistanceToMove of the waypoint (squared 0.01 at the default 0.1), the
            // agent stops and turns to face the target instead of stepping onto the waypoint.
            if (diffSqrMag < Mathf.Pow(minDistanceToMove, 2))
            {
                agent.SetPlanarMovementDirection(Vector3.zero);

                Vector3 pathDiff = target.position - agent.transform.position;
                pathDiff.y = 0;
                agent.LookAtDirection(pathDiff);
            }
            else
            {

                Vector3 normalizedDiff = diff.normalized;
                agent.SetPlanarMovementDirection(normalizedDiff);
            }
        }
        else
        {
            // When the target is reached or there is no path yet, the movement direction is zeroed
            // so the agent stands still.
            agent.SetPlanarMovementDirection(Vector3.zero);
        }
    }

    void CancelAgentMovement()
    {
        agent.Stop();

        agent.SetPlanarMovementDirection(Vector3.zero);
    }

    void OnTargetPlayerSpawned(PlayerEntity targetPlayer)
    {
        if (targetPlayer != null)
        {
            target = targetPlayer.transform;
        }
    }

    public virtual void ChangeTarget(Transform newTarget)
    {
        // Only the first target is remembered, so after several ChangeTarget calls Activate still
        // returns to the original one.
        if (originalTarget == null)
        {
            originalTarget = target;
        }

        target = newTarget;
    }
}
