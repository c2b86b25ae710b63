/*
 * Stationary turret enemy that runs a two-state machine, Scout and LockOnTarget, from Update, and
 * provides the tuning values, animator hooks and UnityEvents those states use. Update stops while
 * hurt, immobilized or outside a started game, and can also skip the state machine while no
 * potential targets exist. Visibility callbacks switch the animator and projectile weapons on and
 * off, and game end forces Scout.
 */
using UnityEngine;
using UnityEngine.Events;
using Prime31.StateKit;

public class EnemyCodeTurret : GenericEnemy {

    public UnityEvent onTargetLockOnBegin;
    public UnityEvent onTargetLockOnCancelled;
    public Animator animator;
    public Transform rotator;
    public ProjectileWeapon[] weapons;
    public LaserWeapon[] lasers;
    public bool freezeRotationY;
    public bool reverseScoutRotateDirection;
    public GameObject startShootIndicator;
    public bool updateWhenPotentialTargetExistedOnly;

    private readonly int AnimParam_Shooting = Animator.StringToHash("shooting");

    public float firingDistance = 5f;
    public float firingInterval = 0.3f;
    public float firingCoolDownDuration = 1f;
    public float firingDuration = 1.5f;
    public float minFiringDirectionDot = 0.7f;
    public float laserCoolDownDuration = 1f;
    public float laserActivationDuration = 3f;
    public bool canRotate = true;
    public float scoutRotateSpeed = 2f;
    public float lockOnRotateSpeed = 5f;
    public float scoutAngleRange = 70f;
    public float scoutIdleDuration = 1f;
    public float startShootDelay = 0.5f;
    public float lostTargetDuration = 1f;

    public SKStateMachine<EnemyCodeTurret> stateMachine { get; private set; }
    public Vector3 startLookDirection { get; private set; }

	protected override void Start () {
        base.Start();

        if (rotator != null) {
            // Captured once, this is the center of the scout sweep, so later rotation does not
            // move that center.
            startLookDirection = rotator.forward;
        }
        else {
            startLookDirection = transform.forward;
        }

        // Scout is the initial state; LockOnTarget is added so both states can reach each other
        // through changeState.
        stateMachine = new SKStateMachine<EnemyCodeTurret>(this, new EnemyCodeTurret_Scout());
        stateMachine.addState(new EnemyCodeTurret_LockOnTarget());
	}

    protected override void Update()
    {
        if (isHurt) {
            return;
        }

        if (isImmobilize) {
            return;
        }

        if (Singleton<GameManager>.instance.gameState != GameState.Started) {
            return;
        }

        base.Update();

        // With this option on and no potential targets, the state machine is frozen, so sweep and
        // lock-on timers pause.
        if (updateWhenPotentialTargetExistedOnly && potentialTargets.Count <= 0) {
            return;
        }
        stateMachine.update(GameTime.deltaTime);
    }

    public override Vector3 GetForwardDirection()
    {
        // The states use this forward for their line-of-sight, firing-cone and sweep-angle checks,
        // so it must follow the rotator.
        if (rotator != null) {
            return rotator.forward;
        }
        else {
            return base.GetForwardDirection();
        }
    }

    /// <summary>
    /// The transform that turns toward targets: the rotator, or the turret itself when it has none.
    /// </summary>
    public Transform GetRotator()
    {
        return rotator != null ? rotator : transform;
    }

    protected override void OnVisible(VisibilityEventRelay sender)
    {
        base.OnVisible(sender);

        // Becoming visible turns the animator and weapons back on; LockOnTarget also checks
        // renderer visibility before firing.
        if (animator != null) {
            animator.enabled = true;
        }

        if (weapons != null) {
            for (int i = 0; i < weapons.Length; ++i) {
                weapons[i].enabled = true;
            }
        }
    }

    protected override void OnInvisible(VisibilityEventRelay sender)
    {
        base.OnInvisible(sender);

        if (animator != null) {
            animator.enabled = false;
        }

        if (weapons != null) {
            for (int i = 0; i < weapons.Length; ++i) {
                weapons[i].enabled = false;
            }
        }
    }

    public void StartShoot()
    {
        if (animator != null) {
            animator.SetBool(AnimParam_Shooting, true);
        }
    }

    public void EndShoot()
    {
        if (animator != null) {
            animator.SetBool(AnimParam_Shooting, false);
        }
    }

    public void ToggleStartShootIndicator(bool active)
    {
        // The activeSelf check avoids calling SetActive every frame the state requests the same
        // value.
        if (startShootIndicator != null && startShootIndicator.activeSelf != active) {
            startShootIndicator.SetActive(active);
        }
    }

    public void OnTargetLockOnBegin()
    {
        if (onTargetLockOnBegin != null) {
            onTargetLockOnBegin.Invoke();
        }
    }

    public void OnTargetLockOnCancelled()
    {
        if (onTargetLockOnCancelled != null) {
            onTargetLockOnCancelled.Invoke();
        }
    }

    protected override void OnNearbyEnemyDetectedTarget(GenericEnemy sender)
    {
        // A nearby enemy's alert is taken only if this turret can see that enemy's target itself.
        if (sender.currentTarget == null || !IsTargetInLineOfSight(sender.currentTarget.transform)) {
            return;
        }
        base.OnNearbyEnemyDetectedTarget(sender);
    }

    protected override void OnGameCompletedOrGameOver()
    {
        base.OnGameCompletedOrGameOver();
        // Switching to Scout runs LockOnTarget's end, which turns lasers off and hides the
        // indicator.
        stateMachine.changeState<EnemyCodeTurret_Scout>();
    }
}
