/*
 * Moves an NPC-controlled agent toward a target Transform along a path from an AstarPathMover on
 * the same GameObject, setting the agent's planar movement direction each frame. The target is
 * either assigned directly or taken from targetPlayerSpawner, immediately or when the spawner
 * raises PlayerSpawnedEvent. Activate and Deactivate extend the base hand-over of control, and the
 * mover is fetched lazily on Activate or on the first Update.
 */
using UnityEngine;

public class NPCPlayerBehaviour_Seek : NPCPlayerBehaviour
{
    public bool reachedTarget { get; protected set; }
    
    public float repathInterval = 0.5f;
    public float reachTargetDistance = 1f;
    public float minDistanceToMove = 0.1f;
    public Transform target;
    public PlayerSpawner targetPlayerSpawner;

    protected AstarPathMover mover;
    protected float lastSeekPathTime;

    /// <summary>
    /// Subscribes only if the spawner has no player yet; an already spawned player is used
    /// immediately.
    /// </summary>
    void Awake()
    {
        if (targetPlayerSpawner != null)
        {
            if (targetPlayerSpawner.playerEntity != null)
            {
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
        // The base runs first so that an agent resolved from the spawner exists before the mover
        // is bound to its transform.
        base.Activate();

        if (mover == null)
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
        
        if (agent != null)
        {
            CancelAgentMovement();
        }
    }

    /// <summary>
    /// Stops the agent when this object is disabled, so it does not keep the last movement
    /// direction after updates cease.
    /// </summary>
    void OnDisable()
    {
        if (agent != null)
        {
            CancelAgentMovement();
        }
    }

    protected virtual void Update()
    {
        if (GameManager.instance.isPaused) return;
        
        if (mover == null)
        {
            mover = GetComponent<AstarPathMover>();
            mover.targetMover = agent.transform;
        }
        
        // A missing or inactive target halts path updates but leaves the last movement direction
        // set on the agent.
        if (target == null || target.gameObject.activeInHierarchy == false) return;
        
        // Update seeking.
        if (Time.time - lastSeekPathTime > repathInterval)
        {
            lastSeekPathTime = Time.time;
            mover.SeekPath(agent.transform.position, target.position);
        }
        
        mover.UpdateMover();

        // Move towards target.
        var distanceVector = target.position - agent.transform.position;
        // Keep planar distance.
        distanceVector.y = 0;
        
        // Height is ignored, so a target standing above the agent within reachTargetDistance
        // horizontally counts as reached.
        reachedTarget = distanceVector.sqrMagnitude <= Mathf.Pow(reachTargetDistance, 2);

        if (reachedTarget == false && mover.HasPath())
        {
            var directionVector = mover.GetCurrentWaypoint() - agent.transform.position;
            directionVector.y = 0;

            var sqrMagnitude = directionVector.sqrMagnitude;
            
            // When the current waypoint is closer than minDistanceToMove (0.1, so 0.01 squared),
            // the agent stands still and faces the target instead of stepping toward a waypoint it
            // has effectively reached.
            if (sqrMagnitude < Mathf.Pow(minDistanceToMove, 2))
            {
                agent.SetPlanarMovementDirection(Vector3.zero);
                agent.LookAtDirection(distanceVector);
            }
            else
            {
                var movement = directionVector.normalized;
                
                agent.SetPlanarMovementDirection(movement);
            }
        }
        else
        {
            // Cancel movement when reached target.
            agent.SetPlanarMovementDirection(Vector3.zero);
        }
    } 
    
    private void CancelAgentMovement()
    {
        agent.Stop();
        // Calls Stop and also zeroes the planar direction.
        agent.SetPlanarMovementDirection(Vector3.zero);
    }

    private void OnTargetPlayerSpawned(PlayerEntity targetPlayer)
    {
        if (targetPlayer != null)
        {
            target = targetPlayer.transform;
        }
    }
}
