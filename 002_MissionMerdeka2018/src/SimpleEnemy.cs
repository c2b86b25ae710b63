/*
 * Drives a simpler enemy through a Prime31 StateKit machine that starts in SimpleEnemy_Guard and,
 * when a Seeker is assigned, can move to SimpleEnemy_Chase. A player entering its trigger, or any
 * player hit on it, sets the current target and switches to Chase. Chase walks straight at a
 * visible target, or stops and fires when a weapon is in range. When the view is blocked it
 * requests A* paths through the Seeker, and OnPathCompleted stores each result for
 * FollowCurrentPath to walk waypoint by waypoint. Contact with any entity of another tag deals
 * fixed damage and a horizontal push.
 */
using UnityEngine;
using Prime31.StateKit;
using Pathfinding;

public class SimpleEnemy : Enemy
{
    public Seeker seeker;
    public ProjectileWeapon weapon;
    public float firingDistance = 5f;
    public float firingInterval = 0.3f;
    public float movementSpeed = 10f;
    public float rotateSpeed = 20f;
    public float lostTargetDistance = 5f;
    public float nextWaypointDistance = 0.5f;
    public int damage = 5;
    public float damageForce = 50f;
    public LayerMask obstacleLayers = ~0;
    /// <summary>
    /// Index of the waypoint being walked to in currentPath; reset to 0 with each new path.
    /// </summary>
    int currentPathPointIndex;
    bool reachedPathEnd;

    // Properties.
    public SKStateMachine<SimpleEnemy> machine { get; set; }
    public Vector3 guardPosition { get; set; }
    public Entity currentTarget { get; set; }
    public Pathfinding.Path currentPath { get; set; }

    // Public Method
    protected override void Awake()
    {
        base.Awake();

        // The spawn position is recorded in Awake, before Start runs.
        guardPosition = transform.position;
    }

    protected override void Start()
    {
        base.Start();

        // The Chase state is registered only with a Seeker, and every switch to Chase in this
        // class also checks for a Seeker.
        machine = new SKStateMachine<SimpleEnemy>(this, new SimpleEnemy_Guard());
        if (seeker != null)
        {
            machine.addState(new SimpleEnemy_Chase());
        }
    }

    void OnEnable()
    {
        if (seeker != null)
        {
            // Paired with the removal in OnDisable, so a pooled or toggled enemy holds one path
            // callback at a time.
            seeker.pathCallback += OnPathCompleted;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (seeker != null)
        {
            seeker.pathCallback -= OnPathCompleted;
        }
    }

    void Update()
    {
        if (isHurt)
        {
            return;
        }

        machine.update(Time.deltaTime);
    }

    public void LookAt(Vector3 targetPosition)
    {
        var direction = targetPosition - transform.position;
        direction.y = 0f;

        if (direction == Vector3.zero)
        {
            return;
        }

        // Eases a fraction rotateSpeed * deltaTime of the way each frame: 20 at 0.02 s gives 0.4.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction, Vector3.up), rotateSpeed * Time.deltaTime);
    }

    public void MoveTowards(Vector3 targetPosition)
    {
        targetPosition.y = transform.position.y;
        LookAt(targetPosition);

        // Moves along the new forward, not straight at the goal, so the enemy arcs while turning.
        // Speed 10 at 0.02 s is 0.2 units per frame. Needs a rigidbody.
        var velocity = transform.forward * movementSpeed * Time.deltaTime;
        _rigidbody.MovePosition(transform.position + velocity);
    }

    public void SeekPath(Vector3 targetPosition)
    {
        if (seeker == null) return;

        targetPosition.y = transform.position.y;

        var path = ABPath.Construct(transform.position, targetPosition);
        // NNConstraint.None lets the path's start and end snap to the nearest graph node with no
        // constraint on which nodes qualify.
        path.nnConstraint = NNConstraint.None;
        seeker.StartPath(path);
    }

    public bool IsCurrentTargetInLineOfSight()
    {
        if (currentTarget == null)
        {
            return false;
        }

        var targetDirection = currentTarget.transform.position - transform.position;
        RaycastHit hit;
        if (Physics.Raycast(transform.position, targetDirection, out hit, targetDirection.magnitude, obstacleLayers, QueryTriggerInteraction.Ignore) &&
            hit.transform.gameObject != currentTarget.gameObject)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Waypoint distance is measured with height flattened. On the last waypoint reachedPathEnd
    /// stops movement until OnPathCompleted resets it.
    /// </summary>
    public void FollowCurrentPath()
    {
        if (currentPath == null)
        {
            return;
        }

        var targetPosition = currentPath.vectorPath[currentPathPointIndex];
        targetPosition.y = transform.position.y;

        // Check if close enough to change the next waypoint.
        if (Vector3.Distance(transform.position, targetPosition) < nextWaypointDistance)
        {
            if (currentPathPointIndex < currentPath.vectorPath.Count - 1)
            {
                // Go to next waypoint.
                currentPathPointIndex += 1;
            }
            else if (currentPathPointIndex == currentPath.vectorPath.Count - 1)
            {
                // Arrived at end of path.
                reachedPathEnd = true;
            }
        }

        // Move towards next waypoint if target not reached yet.
        if (!reachedPathEnd)
        {
            MoveTowards(currentPath.vectorPath[currentPathPointIndex]);
        }
    }

    // Private Method
    void OnPathCompleted(Pathfinding.Path path)
    {
        // On error the warning is logged and the previous path and index stay in use.
        if (path.error)
        {
            Debug.LogWarning(path.errorLog);
            return;
        }

        currentPath = path;
        currentPathPointIndex = 0;
        reachedPathEnd = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        var entity = collision.collider.GetComponent<Entity>();
        if (entity != null && entity.entityTag != entityTag)
        {
            // Damage is fixed, not scaled by a multiplier, and is applied before the horizontal
            // push of magnitude damageForce.
            entity.ApplyDamage(damage, collision.contacts[0].point, this);

            var direction = entity.transform.position - transform.position;
            direction.y = 0;
            direction = direction.normalized * damageForce;
            entity.AddForce(direction, ForceMode.Force);
        }
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        // Target detection.
        if (currentTarget == null)
        {
            // Only a PlayerEntity can become the target here, and only when there is no current
            // target.
            var entity = otherCollider.GetComponent<PlayerEntity>();
            if (entity != null && seeker != null)
            {
                currentTarget = entity;
                machine.changeState<SimpleEnemy_Chase>();
            }
        }
    }

    public override void OnHurt(Entity attacker, bool shouldCancelAction)
    {
        base.OnHurt(attacker, shouldCancelAction);

        // If attacked by player, target that player.
        if (attacker is PlayerEntity && seeker != null)
        {
            currentTarget = attacker;
            machine.changeState<SimpleEnemy_Chase>();
        }
    }
}


#region SimpleEnemy states

public class SimpleEnemy_Chase : SKState<SimpleEnemy>
{
    /// <summary>
    /// Path requests while blocked are made at most once per half second.
    /// </summary>
    private const float SeekInterval = 0.5f;

    private float lastSeekTime;

    /// <summary>
    /// Requests a path once on entering the state, so FollowCurrentPath has a route before any
    /// line-of-sight check.
    /// </summary>
    public override void begin()
    {
        base.begin();

        if (_context.currentTarget != null)
        {
            _context.SeekPath(_context.currentTarget.transform.position);
        }
    }

    public override void update(float deltaTime)
    {
        if (_context.isHurt)
        {
            return;
        }

        // Target detection.
        if (_context.currentTarget != null)
        {
            if (_context.currentTarget.invisible)
            {
                // If target is invisible, lost target.
                _context.currentTarget = null;
            }
            else
            {
                float dist = (_context.currentTarget.transform.position - _context.transform.position).sqrMagnitude;
                // Compares squared values: lostTargetDistance 5 drops targets farther than 25 in
                // squared distance, so more than 5 units.
                if (dist > Mathf.Pow(_context.lostTargetDistance, 2))
                {
                    // Lost target if escape detection range.
                    _context.currentTarget = null;
                }
            }
        }

        if (_context.currentTarget == null)
        {
            // Lost target, guard again.
            _machine.changeState<SimpleEnemy_Guard>();
        }
        else if (_context.IsCurrentTargetInLineOfSight())
        {
            var shouldMoveTowardsTarget = false;
            var shouldUpdateLook = false;

            var localTargetVector = _context.currentTarget.transform.position - _context.transform.position;

            // If has weapon and in firing distance, fire.
            if (_context.weapon != null && localTargetVector.sqrMagnitude < Mathf.Pow(_context.firingDistance, 2))
            {
                shouldUpdateLook = true;

                // Fired weapon only when visible,
                if (_context.IsRendererVisible() && Time.time - _context.weapon.lastFiringTime > _context.firingInterval)
                {
                    _context.weapon.Fire(localTargetVector);
                }
            }
            // Try to move towards the target directly.
            else
            {
                shouldMoveTowardsTarget = true;
            }

            if (shouldUpdateLook)
            {
                _context.LookAt(_context.currentTarget.transform.position);
            }

            if (shouldMoveTowardsTarget)
            {
                _context.MoveTowards(_context.currentTarget.transform.position);
            }
        }
        else
        {
            // Blocked by obstacle, go around it.
            if (Time.time - lastSeekTime > SeekInterval)
            {
                lastSeekTime = Time.time;
                _context.SeekPath(_context.currentTarget.transform.position);
            }
            // The stored path is followed every frame, even between new path requests.
            _context.FollowCurrentPath();
        }
    }
}

#endregion
