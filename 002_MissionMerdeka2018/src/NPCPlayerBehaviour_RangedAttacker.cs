/*
 * Drives an NPC-controlled character as a ranged attacker. Each frame it takes the nearest target
 * from the equipped weapon's detector, moves along an A* path to an evade point kept away from
 * that target, and fires while standing on that point. Start runs the base setup, optionally
 * overrides the detector's radius and angle and the weapon level, and caches the children of
 * evadePointsGroup as evade points. Update replaces the seek loop of the base class rather than
 * extending it, reusing its mover, repath timer and reachedTarget. Attacks come in bursts paced by
 * the input interval and capped by the action duration, each burst followed by a cooldown.
 */
using System.Linq;
using UnityEngine;

public class NPCPlayerBehaviour_RangedAttacker : NPCPlayerBehaviour_Seek
{
    public bool overrideTargetDetectionRadius;
    public bool overrideTargetRangeAngle;
    public bool overrideWeaponLevel;
    
    public float attackRange = 3f;
    public float attackCommandInputInterval = 0.3f;
    public float attackActionDuration = 2f;
    public float attackCooldownDuration = 0.5f;
    public float attackCancelDuration = 0.5f;
    public float targetDetectionRadius = 10;
    public float targetRangeAngle = 180;
    public int weaponLevel = 1;

    public Transform evadePointsGroup;
    public float evadeDistance = 10f;
    /// <summary>
    /// Filled once in Start, so children added to the group later are never considered.
    /// </summary>
    private Transform[] evadePoints;
    
    private Transform currentEvadePoint;
    /// <summary>
    /// The last two evade points the agent stood on. FindTargetEvadePoint skips both, so the agent
    /// moves on rather than returning to them.
    /// </summary>
    private Transform previousReachedEvadePoint, reachedEvadePoint;

    private PlayerActionController playerActionController;
    private PlayerEntity playerEntity;

    private Transform currentTarget;

    private float lastAttackCommandInputTime;
    private float attackCooldownStartTime;
    /// <summary>
    /// The sum of command intervals in the current burst, not wall-clock time. It resets once it
    /// passes attackActionDuration.
    /// </summary>
    private float elapsedAttackDuration;

    protected override void Start()
    {
        base.Start();
        
        playerActionController = agent.playerActionController as PlayerActionController;
        playerEntity = playerActionController.playerEntity;

        var equippedWeapon = playerActionController.equippedWeapon;
        var weaponTargetDetector = equippedWeapon.targetDetector;

        if (overrideTargetDetectionRadius)
        {
            weaponTargetDetector.targetDetectionRadius = targetDetectionRadius;
        }

        if (overrideTargetRangeAngle)
        {
            weaponTargetDetector.targetRangeAngle = targetRangeAngle;
        }

        if (overrideWeaponLevel)
        {
            equippedWeapon.level = weaponLevel;
        }

        // Obtain evade points.
        evadePoints = new Transform[evadePointsGroup.childCount];

        for (var i = 0; i < evadePointsGroup.childCount; i ++)
        {
            evadePoints[i] = evadePointsGroup.GetChild(i);
        }
    }

    protected override void Update()
    {
        // While paused or outside the Started state nothing runs, so no new movement direction is
        // set.
        if (GameManager.instance.isPaused ||
            GameManager.instance.gameState != GameState.Started)
        {
            return;
        }

        currentTarget = playerActionController.equippedWeapon.targetDetector.FindNearestTarget();
        // With no target in range, the method returns before touching movement, so the previously
        // set direction stays in place.
        if (currentTarget == null) return;
        
        FindTargetEvadePoint();

        // Update seeking.
        var targetPosition = currentEvadePoint.position;

        // Pathfinding is requested at most once per repathInterval; with 0.5 that is at most two
        // SeekPath calls a second, while UpdateMover runs every frame.
        if (Time.time - lastSeekPathTime > repathInterval)
        {
            lastSeekPathTime = Time.time;
            mover.SeekPath(agent.transform.position, targetPosition);
        }
        
        mover.UpdateMover();

        // Move towards atack point.
        var distanceVector = targetPosition - agent.transform.position;
        distanceVector.y = 0;
        
        // Compared as squares on the XZ plane. With reachTargetDistance 1, a point 0.8 away counts
        // as reached because 0.64 ≤ 1.
        reachedTarget = distanceVector.sqrMagnitude <= 
            Mathf.Pow(reachTargetDistance, 2);

        if (reachedTarget == false && mover.HasPath())
        {
            var direction = mover.GetCurrentWaypoint() - agent.transform.position;
            direction.y = 0;
            direction.Normalize();
            
            agent.SetPlanarMovementDirection(direction);
        }
        else
        {
            // Cancel movement when reached attack point.
            agent.SetPlanarMovementDirection(Vector3.zero);
        }
        
        // Input attack commands whenever near target.
        if (reachedTarget)
        {
            // Assigned on every frame the point is reached, so after two such frames both fields
            // hold the same point and only that one point is excluded from the next search.
            previousReachedEvadePoint = reachedEvadePoint;
            reachedEvadePoint = currentEvadePoint;
            ProcessAttackAction();
        }
    }

    /// <summary>
    /// Keeps the current evade point unless there is none or the target has come within
    /// evadeDistance of the agent on the XZ plane; in that case it reselects on every such frame.
    /// </summary>
    private void FindTargetEvadePoint()
    {
        var findNewEvadePoint = false;

        // Find new evade point when current has been left behind.
        var direction = currentTarget.position - agent.transform.position;
        direction.y = 0;
        
        if (currentEvadePoint == null || 
            direction.sqrMagnitude < Mathf.Pow(evadeDistance, 2f))
        {
            findNewEvadePoint = true;
        }

        if (!findNewEvadePoint) return;
        
        // Find new evade point furthest but closest to NPC.
        Transform selectedPoint = null;
        var closestDistance = Mathf.Infinity;

        // Orders points by squared planar distance from the target, using direction -1 of
        // LinqExtensions.SortBy. The order only decides ties and the fallback at index 0.
        var orderedPoints = LinqExtensions.SortBy(evadePoints, evadePoint => 
        {
            var d = currentTarget.position - evadePoint.position;
            d.y = 0;
            return d.sqrMagnitude;
        }, -1).ToList();

        for (var i = 0; i < orderedPoints.Count; i++)
        {
            var point = orderedPoints[i];

            if (point == reachedEvadePoint || point == previousReachedEvadePoint) continue;
            
            // Ignore point if target is too close.
            direction = currentTarget.position - point.position;
            direction.y = 0;

            // Candidates must be at least evadeDistance from the target. With evadeDistance 10, a
            // point 9 units away is skipped because 81 < 100.
            if (direction.sqrMagnitude < Mathf.Pow(evadeDistance, 2f)) continue;
            
            // Check distance to NPC.
            var distanceVector = agent.transform.position - point.position;
            distanceVector.y = 0;
            var sqrDistance = distanceVector.sqrMagnitude;

            // Among the remaining candidates, the one nearest the agent wins; the strict < keeps
            // the earlier point in sorted order on a tie.
            if (sqrDistance < closestDistance)
            {
                closestDistance = sqrDistance;
                selectedPoint = point;
            }
        }

        // If every point was excluded, the first point in sorted order is used, even if it is near
        // the target or was just reached.
        if (selectedPoint == null)
        {
            selectedPoint = orderedPoints[0];
        }

        currentEvadePoint = selectedPoint;
    }

    private void ProcessAttackAction()
    {
        if (currentTarget == null) return;
        
        // No attack commands are issued while the character is hurt.
        if (playerEntity.isHurt) return;

        // Wait until reach attack input interval.
        if (Time.time - lastAttackCommandInputTime < attackCommandInputInterval) return;

        if (Time.time - attackCooldownStartTime < attackCooldownDuration) return;
        
        // Look at target.
        var direction = currentTarget.position - agent.transform.position;
        direction.y = 0;
        // Turns the agent toward the target on the XZ plane before the attack command is issued.
        agent.LookAtDirection(direction);
        
        // Input attack command.
        InputAttackCommand();
        
        lastAttackCommandInputTime = Time.time;
        
        // Duration handling.
        elapsedAttackDuration += attackCommandInputInterval;
        
        // With an interval of 0.3 and a duration of 2, elapsed goes 0.3, 0.6 … 1.8 and then 2.1 on
        // the seventh command. That exceeds 2, so elapsed resets and the 0.5 s cooldown starts.
        if (elapsedAttackDuration > attackActionDuration)
        {
            elapsedAttackDuration = 0f;
            attackCooldownStartTime = Time.time;
        }
    }

    /// <summary>
    /// Presses and releases the action button in the same call, giving one tap per command. It is
    /// virtual so subclasses can send different input.
    /// </summary>
    protected virtual void InputAttackCommand()
    {
        var equippedWeapon = playerActionController.equippedWeapon;
        equippedWeapon.OnActionButtonDown();
        equippedWeapon.OnActionButtonUp();
    }
}
