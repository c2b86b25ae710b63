/*
 * Runs an enemy whose behaviour is a Prime31 StateKit state machine. The states are Standby, Idle,
 * Patrol, Alert, Seek, AttackDecision, Shoot and ThrowGrenade, and each one steers the droid by
 * writing this object's movementSpeed, accel and velocity. Each frame, Update lets the current
 * state act. It then caps velocity at movementSpeed, or drags it toward zero when the speed is
 * zero, and calls UpdateMovement and the animator. Detecting a target forces the Alert state. A
 * collision with a PlayerEntity does the same when there is no target, and game end returns the
 * droid to Standby. Handlers that touch stateMachine check it for null, since Start builds it.
 */
using UnityEngine;
using DG.Tweening;
using Prime31.StateKit;

/// <summary>
/// Enemy CodeDroid base class, extend to create variants.
/// </summary>
public class EnemyCodeDroid : GenericEnemy
{
    public EnemyCodeDroidAnimationController animationController;
    public WaypointMover patrolMover;
    public AstarPathMover pathfinderMover;
    /// <summary>
    /// When true, Idle, Patrol and Seek accelerate straight at the current path point on the ground
    /// plane. When false, they push along transform.forward, which LookAt has just turned toward
    /// that point.
    /// </summary>
    public bool velocityFollowTarget;
    public ProjectileWeapon projectileWeapon;
    public Grenade grenadePrefab;
    public Transform grenadePositioner;
    public Transform throwTargetPositionIndicatorPrefab;
    /// <summary>
    /// While this is set and the droid is airborne, Update zeroes movementSpeed so velocity only
    /// drags, and most states skip their own update.
    /// </summary>
    public bool shouldStayGrounded = true;
    /// <summary>
    /// When false, Update returns at once while isHurt. Neither the state machine nor movement runs
    /// during the hurt period.
    /// </summary>
    public bool shouldUpdateWhenHurt;
    /// <summary>
    /// Read by the Seek state. While it is set, Seek stands still, then drops the target after a
    /// short delay, switches to Standby and clears this flag.
    /// </summary>
    public bool shouldStopSeekingForAWhile;

    /// <summary>
    /// States overwrite accel with walkAccel or runAccel just before using it.
    /// </summary>
    public float accel = 10f;
    /// <summary>
    /// This is the fraction of velocity removed per second while movementSpeed is zero. For
    /// example, drag 10 at deltaTime 0.02 removes 20% of the velocity each frame.
    /// </summary>
    public float drag = 10f;
    public float walkAccel = 20f;
    public float walkSpeed = 5f;
    public float runAccel = 40f;
    public float runSpeed = 10f;
    public float targetLostIdleDuration = 2f;
    public float reachIdlePositionDistance = 1f;
    public float idleRotationTweenDuration = 1f;
    /// <summary>
    /// AttackDecision passes this and throwGrenadeProbility to RandomHelper.ChooseProbability,
    /// where a result of 1 selects the grenade throw.
    /// </summary>
    public float shootProbability = 0.7f;
    public float throwGrenadeProbility = 0.3f;
    /// <summary>
    /// Inside shootRange, AttackDecision always shoots. Shoot keeps firing out to shootRange plus
    /// extraShootRange (10 with the defaults) before falling back to Seek.
    /// </summary>
    public float shootRange = 5f;
    public float extraShootRange = 5f;
    public float throwGrenadeRange = 7f;
    /// <summary>
    /// Shoot fires at most once per firingInterval during a burst that lasts firingDuration, then
    /// pauses for firingCoolDownDuration.
    /// </summary>
    public float firingInterval = 1f;
    public float firingCoolDownDuration = 1f;
    public float firingDuration = 2f;
    public bool canThrowGrenade = true;
    public float throwAngle = 20f;
    public float throwTargetPositionOffset = 1f;
    public float defaultThrowDistance = 7f;
    public float inactiveGrenadeScale = 0.4f;
    public Vector3 throwTargetPositionIndicatorOffset = new Vector3(0, 1f, 0);

    /// <summary>
    /// Seek requests a new path at most once per seekPathInterval. It drops a target that stays out
    /// of sight longer than lostTargetDuration.
    /// </summary>
    public float seekPathInterval = 0.5f;
    public float lostTargetDuration = 1f;

    /// <summary>
    /// Speed cap written by the states. A value of zero or less makes Update apply drag instead of
    /// clamping.
    /// </summary>
    public float movementSpeed { get; set; }

    public SKStateMachine<EnemyCodeDroid> stateMachine { get; protected set; }

    protected override void Start()
    {
        base.Start();

        InitializeStateMachine();

        if (animationController != null)
        {
            animationController.UpdateAnimator();
        }

        // A target assigned before Start is handled here, after the state machine exists, so the
        // droid goes straight to Alert.
        if (currentTarget != null)
        {
            OnTargetDetected();
        }
    }

    protected override void Update()
    {
        // The early exits come before base.Update, so a hurt or immobilized droid, or any droid
        // while the game is not started, keeps its velocity untouched.
        if (isHurt && !shouldUpdateWhenHurt)
        {
            return;
        }

        if (isImmobilize)
        {
            return;
        }

        if (GameManager.instance.gameState != GameState.Started)
        {
            return;
        }

        base.Update();

        stateMachine.update(GameTime.deltaTime);

        // An airborne droid loses its speed cap, so its velocity decays by drag until it lands.
        if (shouldStayGrounded)
        {
            if (!isGrounded)
            {
                movementSpeed = 0;
            }
        }

        if (movementSpeed <= 0f)
        {
            Vector3 dragComponent = velocity * drag * GameTime.deltaTime;

            // If drag times deltaTime exceeds 1, subtracting would reverse the motion, so velocity
            // is zeroed instead.
            if (dragComponent.sqrMagnitude > velocity.sqrMagnitude)
            {
                velocity = Vector3.zero;
            }
            else
            {
                velocity -= dragComponent;
            }
        }
        else if (velocity.sqrMagnitude > movementSpeed * movementSpeed)
        {
            // Clamp that keeps the direction. For example, a speed of 12 with walkSpeed 5 becomes
            // 5.
            velocity = velocity.normalized * movementSpeed;
        }

        UpdateMovement();

        if (animationController != null)
        {
            animationController.UpdateAnimator();
        }
    }

    /// <summary>
    /// Standby is the starting state. Subclasses can override this method to register other states,
    /// and OnStateChanged is hooked to every state change.
    /// </summary>
    protected virtual void InitializeStateMachine()
    {
        stateMachine = new SKStateMachine<EnemyCodeDroid>(this, new EnemyCodeDroid_Standby());
        stateMachine.addState(new EnemyCodeDroid_Idle());
        stateMachine.addState(new EnemyCodeDroid_Patrol());
        stateMachine.addState(new EnemyCodeDroid_Alert());
        stateMachine.addState(new EnemyCodeDroid_Seek());
        stateMachine.addState(new EnemyCodeDroid_AttackDecision());
        stateMachine.addState(new EnemyCodeDroid_Shoot());
        stateMachine.addState(new EnemyCodeDroid_ThrowGrenade());
        stateMachine.onStateChanged += OnStateChanged;
    }

    /// <summary>
    /// Seek uses this range to hand over to AttackDecision. It is the larger of the two ranges when
    /// grenades are allowed, so 5 and 7 give 7.
    /// </summary>
    public virtual float GetAttackRange()
    {
        return canThrowGrenade ? Mathf.Max(shootRange, throwGrenadeRange) : shootRange;
    }

    public void StartShoot()
    {
        if (animationController != null)
        {
            animationController.StartShoot();
        }
    }

    public void EndShoot()
    {
        if (animationController != null)
        {
            animationController.EndShoot();
        }
    }

    /// <summary>
    /// Returns false when there is no animation controller.
    /// </summary>
    public bool IsShooting()
    {
        if (animationController != null)
        {
            return animationController.IsShooting();
        }

        return false;
    }

    /// <summary>
    /// Only the speed cap is cleared; velocity itself is left unchanged here.
    /// </summary>
    public void StopMovement()
    {
        movementSpeed = 0f;

        if (animationController != null)
        {
            animationController.UpdateAnimator();
        }
    }

    protected override void OnVisible(VisibilityEventRelay sender)
    {
        base.OnVisible(sender);

        if (animationController != null)
        {
            animationController.animator.enabled = true;
        }
    }

    protected override void OnInvisible(VisibilityEventRelay sender)
    {
        base.OnInvisible(sender);

        // keep running so the grenade won't invisible
        if (stateMachine != null && stateMachine.currentState is EnemyCodeDroid_ThrowGrenade)
        {
            return;
        }

        // Disabling the animator saves work for off-screen droids, except during a throw, which
        // advances only through animation events.
        if (animationController != null)
        {
            animationController.animator.enabled = false;
        }
    }

    /// <summary>
    /// The hurt animation plays only when the action is cancelled and hurtDuration is positive. In
    /// Alert with a target, the inspect point moves to the target and the path is replanned.
    /// </summary>
    public override void OnHurt(Entity attacker, bool shouldCancelAction)
    {
        base.OnHurt(attacker, shouldCancelAction);

        if (animationController != null)
        {
            if (shouldCancelAction && hurtDuration > 0)
            {
                animationController.StartHurt();
            }
        }

        if (stateMachine != null)
        {
            if (stateMachine.currentState is EnemyCodeDroid_Alert && currentTarget != null)
            {
                EnemyCodeDroid_Alert state = (EnemyCodeDroid_Alert)stateMachine.currentState;
                state.inspectPosition = currentTarget.transform.position;
                // begin clears Alert's path flag and idle timer, so the next update seeks a path
                // to the new inspectPosition.
                state.begin();
            }
        }
    }

    /// <summary>
    /// inspectPosition is set on the Alert instance returned by changeState, and begin is then
    /// called so its path flag and timer are reset for that position.
    /// </summary>
    protected override void OnTargetDetected()
    {
        base.OnTargetDetected();

        if (stateMachine != null)
        {
            EnemyCodeDroid_Alert state = stateMachine.changeState<EnemyCodeDroid_Alert>();
            state.inspectPosition = currentTarget.transform.position;
            state.begin();
        }
    }

    /// <summary>
    /// Collisions are ignored while hurt or with invisible entities. Touching a PlayerEntity while
    /// untargeted makes it the target.
    /// </summary>
    protected override void OnCollidedWithEntity(Entity entity, Vector3 contactPoint)
    {
        if (isHurt)
        {
            return;
        }

        if (entity.invisible)
        {
            return;
        }

        base.OnCollidedWithEntity(entity, contactPoint);

        if (currentTarget == null)
        {
            if (entity is PlayerEntity)
            {
                currentTarget = entity;
                OnTargetDetected();
            }
        }
    }

    protected override void OnGameCompletedOrGameOver()
    {
        base.OnGameCompletedOrGameOver();

        // Standby only chooses between Patrol and Idle on a later state-machine update.
        stateMachine.changeState<EnemyCodeDroid_Standby>();
    }

    protected override void OnStatusEffectAdded(StatusEffect effect)
    {
        base.OnStatusEffectAdded(effect);

        // An immobilizing effect cuts the speed cap at once; Update then returns early while
        // isImmobilize.
        if (isImmobilize)
        {
            StopMovement();
        }
    }

    /// <summary>
    /// Empty hook run on every state change, for subclasses to override.
    /// </summary>
    protected virtual void OnStateChanged()
    {
    }
}
