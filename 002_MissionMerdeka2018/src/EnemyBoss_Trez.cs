/*
 * Runs a boss enemy through a Prime31 StateKit state machine. Standby is the hub: it picks barrier
 * activation, berserk transformation, an attack decision, pursuit or a one-frame idle. Attack
 * states start coroutines on the boss that wait for the animation controller to report that an
 * animation has started and then ended, and afterwards return to AttackDecision. Animation events
 * call back into the boss to spawn slam effects, open hitboxes, raise the barrier and swap the
 * berserk look. Each frame Update ticks the state machine, then dash steering, then movement.
 * Damage taken while the barrier is down, together with the time of the last barrier break,
 * decides when the barrier returns.
 */
using UnityEngine;
using System.Collections;
using Prime31.StateKit;

public class EnemyBoss_Trez : GenericEnemy
{
    public AnimationController_Trez animationController;

    public CharacterController mover;

    [Space]
    public IntRange slameCountRange_Normal;
    public IntRange slameCountRange_Berserk;

    /// <summary>
    /// Spawned when a slam hits the ground, at slamWaveOffset rotated by the boss, and sent along
    /// the boss's forward axis at the prefab's own speed.
    /// </summary>
    public Projectile slamWavePrefab_Normal;
    public Projectile slamWavePrefab_Berserk;
    public Vector3 slamWaveOffset;

    /// <summary>
    /// Spawned when a slam hits the ground, at slamAttackEffectOffset added in world space without
    /// rotation. Its damage is scaled by attackMultiplier.
    /// </summary>
    public ExplosionObject slamAttackEffectPrefab_Normal;
    public ExplosionObject slamAttackEffectPrefab_Berserk;
    public Vector3 slamAttackEffectOffset;

    public GameObject dashEffect_Normal;
    public GameObject dashEffect_Berserk;
    /// <summary>
    /// Shown while the dash is being prepared and hidden once the dash starts or is cancelled.
    /// </summary>
    public GameObject dashChargeEffect;

    /// <summary>
    /// Enabled for dashSmashHitboxActivationWindow seconds by OnDashAttackSmashHit. Their hits are
    /// routed to OnHitBoxHitTarget.
    /// </summary>
    public HitBox dashSmashHitBox_Normal;
    public HitBox dashSmashHitBox_Berserk;

    public Transform dashSmashUnleashEffectPrefab_Normal;
    public Transform dashSmashUnleashEffectPrefab_Berserk;

    /// <summary>
    /// Report damaged entities to OnDashHitTarget, which slows the boss and ends the dash early if
    /// a player was hit.
    /// </summary>
    public DamageTrigger dashDamageTrigger_Normal;
    public DamageTrigger dashDamageTrigger_Berserk;

    public Vector3 dashSmashUnleashEffectOffset;

    [Space]
    public HitBox punchHitbox;

    public Transform punchUnleashEffectPrefab;
    public Vector3 punchUnleashEffectOffset;

    public ExplosionObject defendBreakoutEffectPrefab_Normal;
    public ExplosionObject defendBreakoutEffectPrefab_Berserk;
    public Vector3 defendBreakoutEffectOffset;

    /// <summary>
    /// While its GameObject is active, ApplyDamage ignores all damage to the boss. Its DeathEvent
    /// deactivates it and records the break time.
    /// </summary>
    public Barrier barrier;

    public GameObject berserkEffect;

    /// <summary>
    /// Assigned to mainRenderer by ToggleBerserkAppearance according to isBerserk.
    /// </summary>
    public Material[] materials_NormalForm;
    public Material[] materials_BerserkForm;

    public AudioClip defeatedSound;

    /// <summary>
    /// When true, force and damage are ignored during the TurnBerserk and DashAttack states.
    /// Non-fatal damage plays the hurt animation and forces Standby, and Standby makes no decision
    /// while the boss is hurt.
    /// </summary>
    public bool shouldCancelActionOnHurt = false;

    public float slameInterval_Normal = 0.5f;
    public float slameInterval_Berserk = 0.5f;

    [Space]
    public float dashPrepareDuration_Normal = 3f;
    public float dashPrepareDuration_Berserk = 2f;
    /// <summary>
    /// Upper limit on dash acceleration time. The dash ends sooner if a player is hit.
    /// </summary>
    public float dashDuration_Normal = 0.5f;
    public float dashDuration_Berserk = 0.25f;
    /// <summary>
    /// These windows are waited with WaitForSeconds, so they follow Unity's scaled time rather than
    /// GameTime.
    /// </summary>
    public float dashSmashHitboxActivationWindow = 0.2f;
    public float punchHitboxActivationWindow = 0.3f;
    public float punchMovementForce = 10f;

    [Space]
    public float defendDuration = 3f;

    [Space]
    public bool hasBarrier = true;
    public float barrierRegenerateDuration = 10f;
    /// <summary>
    /// A fraction of hpMax. For example, with hpMax 1000 and 0.1, the barrier becomes due once more
    /// than 100 HP has been lost since it last activated.
    /// </summary>
    public float receivedDamagePercentToActivateBarrier = 10 / 100f;

    [Space]
    public float hpPercentLeftToTurnBerserk = 0.3f;
    public float berserkAttackMultiplier = 2f;
    public float berserkSpeedMultiplier = 2f;

    [Space]
    public float walkAccel = 10f;
    public float maxSpeed = 50f;
    /// <summary>
    /// Added per second along the dash direction while dashing. The result is then clamped by
    /// maxSpeed.
    /// </summary>
    public float dashAccel = 10f;

    /// <summary>
    /// Applied once per frame rather than per second whenever the boss is neither moving nor
    /// dashing. With 0.8, three frames leave 0.8³ = 0.512 of the velocity.
    /// </summary>
    public float speedDampingMultiplier = 0.8f;
    public float paralyzedSpeedMultiplier = 0.3f;

    [Space]
    public float minSpeedToSlowDownForFastCollision = 10f;
    public float minCollisionImpulseToSlowDown = 100f;
    public float speedMultiplierAfterFastCollision = 0.3f;

    [Space]
    public float slamAttackRange = 7f;
    public float dashAttackRange = 10f;

    /// <summary>
    /// Passed in this order to RandomHelper.ChooseProbability. Index 0 selects a slam and any other
    /// index selects a dash.
    /// </summary>
    public float slamAttackProbability = 0.5f;
    public float dashAttackProbability = 0.5f;

    public bool addCameraLockOnTargetOnStart = true;

    /// <summary>
    /// Seconds of paused AI after GameReContinuedAndStartedEvent fires.
    /// </summary>
    public float idleDurationWhenGameRecontinued = 1f;

    /// <summary>
    /// Starting at negative infinity makes Time.time minus this value infinite. The regenerate-time
    /// test in ShouldActivateBarrier therefore passes on the first check while the barrier is
    /// inactive.
    /// </summary>
    private float lastBarrierBreakTime = float.NegativeInfinity;

    private bool isDashing = false;

    /// <summary>
    /// Cleared in StartDashAttack and set by OnDashHitTarget. It breaks the dash loop in the
    /// DashAttack coroutine.
    /// </summary>
    private bool dashHitTarget = false;

    /// <summary>
    /// Captured at dash start from currentTarget and used by UpdateDashing to steer toward that
    /// entity.
    /// </summary>
    private Entity dashLockOnTarget;

    /// <summary>
    /// Accumulates HP lost through ApplyDamage. Damage is refused while the barrier is active, so
    /// in practice this counts only damage taken while the barrier is down. It is reset each time
    /// the barrier is raised.
    /// </summary>
    private float receivedDamageWhenBarrierDestroyed = 0f;

    /// <summary>
    /// Starts at 0, so before any re-continue the pause applies only while Time.time is below
    /// idleDurationWhenGameRecontinued.
    /// </summary>
    private float gameReContinuedTime;

    /// <summary>
    /// Set and cleared by the PursueTarget state. It controls damping in UpdateMovement and the
    /// speed sent to the animator.
    /// </summary>
    public bool isMoving { get; set; }

    public bool isBerserk { get; private set; }

    public SKStateMachine<EnemyBoss_Trez> stateMachine { get; protected set; }

    /// <summary>
    /// Runs base setup, then builds the state machine, then subscribes to animation events, barrier
    /// death, hitbox and damage-trigger events, and the GameManager re-continue event.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (addCameraLockOnTargetOnStart)
        {
            Singleton<MainCameraController>.instance.AddLockedOnTarget(transform, gameObject);
        }

        InitializeStateMachine();

        animationController.ReadyToActivateBarrierEvent += OnReadyToActivateBarrier;
        
        animationController.ReadyToTurnBerserkEvent += OnReadyToTurnBerserk;

        animationController.SlamHitGroundEvent += OnSlamHitGround;
        
        animationController.DashAttackSmashHitEvent += OnDashAttackSmashHit;

        barrier.DeathEvent += OnBarrierBreak;
        
        dashSmashHitBox_Normal.HitTargetEvent += OnHitBoxHitTarget;
        dashSmashHitBox_Berserk.HitTargetEvent += OnHitBoxHitTarget;

        dashDamageTrigger_Normal.EntityDamagedEvent += OnDashHitTarget;
        dashDamageTrigger_Berserk.EntityDamagedEvent += OnDashHitTarget;

        Singleton<GameManager>.instance.GameReContinuedAndStartedEvent += OnGameReContinuedAndStarted;
    }

    /// <summary>
    /// The GameManager subscription is removed here, guarded by a null check in case the singleton
    /// is already gone.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (Singleton<GameManager>.instance != null)
        {
            Singleton<GameManager>.instance.GameReContinuedAndStartedEvent -= OnGameReContinuedAndStarted;
        }
    }

    /// <summary>
    /// Animation is updated even while the AI is paused, so the animator's speed value keeps
    /// following velocity. The order is state machine, then dash steering, then movement, so
    /// velocity set by a state is applied in the same frame.
    /// </summary>
    protected override void Update()
    {
        bool shouldUpdateAI = true;

        if (Singleton<GameManager>.instance.gameState != GameState.Started)
        {
            shouldUpdateAI = false;
        }

        if (isDestroyed)
        {
            shouldUpdateAI = false;
        }

        if (Time.time - gameReContinuedTime < idleDurationWhenGameRecontinued)
        {
            shouldUpdateAI = false;
        }

        if (shouldUpdateAI)
        {
            DetectCurrentTarget();

            // If target detection finds nothing, the selected player character is used as the
            // target.
            if (currentTarget == null)
            {
                currentTarget = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
            }

            stateMachine.update(GameTime.deltaTime);

            UpdateDashing();

            UpdateMovement();
        }

        UpdateAnimation();
    }

    /// <summary>
    /// Standby is the initial state. Every other state must be registered here before
    /// changeState&lt;T&gt; can switch to it.
    /// </summary>
    private void InitializeStateMachine()
    {
        stateMachine = new SKStateMachine<EnemyBoss_Trez>(this, new EnemyBoss_Trez_Standby());
        stateMachine.addState(new EnemyBoss_Trez_Idle());
        stateMachine.addState(new EnemyBoss_Trez_ActivateBarrier());
        stateMachine.addState(new EnemyBoss_Trez_AttackDecision());
        stateMachine.addState(new EnemyBoss_Trez_DashAttack());
        stateMachine.addState(new EnemyBoss_Trez_PursueTarget());
        stateMachine.addState(new EnemyBoss_Trez_SlamAttack());
        stateMachine.addState(new EnemyBoss_Trez_TurnBerserk());

        stateMachine.onStateChanged += OnStateChanged;
    }

    /// <summary>
    /// The direction is forward plus the flat direction to the locked target scaled by
    /// speedMultiplier. With speedMultiplier 2 the target direction weighs twice as much as
    /// forward, so the berserk boss turns more sharply. The sum is normalized, so only acceleration
    /// sets the speed gain.
    /// </summary>
    private void UpdateDashing ()
    {
        if (isDashing)
        {
            Vector3 dashDirection = transform.forward;

            if (dashLockOnTarget != null)
            {
                Vector3 v = dashLockOnTarget.transform.position - transform.position;
                v.y = 0;
                dashDirection += v.normalized * speedMultiplier;
            }

            velocity += dashDirection.normalized * dashAccel * speedMultiplier * GameTime.deltaTime;
        }
    }

    /// <summary>
    /// Velocity is damped when idle, then clamped to maxSpeed, then moved through the
    /// CharacterController if one is assigned. Height is held fixed after the move.
    /// </summary>
    protected override void UpdateMovement()
    {
        if (isMoving == false && isDashing == false)
        {
            // Damp the velocity if the boss should not move
            velocity *= speedDampingMultiplier;
        }

        Vector3 velocityForHorizontalSpeedMeasurement = velocity;
        velocityForHorizontalSpeedMeasurement.Set(velocity.x, 0, velocity.z);

        // Clamps the full 3D magnitude. For example, (60, 0, 80) has magnitude 100; with maxSpeed
        // 50 it becomes (30, 0, 40).
        if (velocity.sqrMagnitude > Mathf.Pow(maxSpeed, 2))
        {
            velocity = velocity.normalized * maxSpeed;
        }

        // Without a CharacterController, the clamped velocity is handed to the base class's
        // movement.
        if (mover == null)
        {
            base.UpdateMovement();
            return;
        }

        Vector3 toPosition = transform.position + velocity * GameTime.deltaTime;

        // Treat the destination and the boss object as the same if the gap distance is lesser than some point. This is to prevent
        // the boss from continuously moving even after it's actually already reached its destination. This problem also occurs
        // when the boss is being moved with a CharacterController and has a high velocity.
        if ((transform.position - toPosition).sqrMagnitude < 0.0001f)
        {
            return;
        }

        // Captured before Move, because Move changes transform.position.
        Vector3 oldPosition = transform.position;

        mover.Move(toPosition - transform.position);

        // Keep the vertical position unchanged
        Vector3 newPosition = transform.position;
        newPosition.y = oldPosition.y;
        transform.position = newPosition;
    }

    /// <summary>
    /// Reports zero speed unless isMoving is true, so dash and knockback velocity never drive the
    /// walk animation.
    /// </summary>
    void UpdateAnimation()
    {
        if (isMoving)
        {
            animationController.UpdateMovementSpeed(velocity.magnitude);
        }
        else
        {
            animationController.UpdateMovementSpeed(0);
        }
    }

    /// <summary>
    /// The movement flags are cleared before the hurt check, so the boss stops even when the idle
    /// animation is skipped to leave the hurt animation playing.
    /// </summary>
    public void Idle()
    {
        isMoving = false;
        isDashing = false;

        if (shouldCancelActionOnHurt && isHurt)
        {
            return;
        }

        animationController.Idle();
    }

    public float GetAttackRange ()
    {
        return Mathf.Max(slamAttackRange, dashAttackRange);
    }

    /// <summary>
    /// Measures horizontal distance only, using the squared-distance form with a strict less-than.
    /// </summary>
    public bool IsCurrentTargetWithinAttackRange()
    {
        if (currentTarget == null)
        {
            return false;
        }

        Vector3 v = currentTarget.transform.position - transform.position;
        v.y = 0;

        if (v.sqrMagnitude < Mathf.Pow(GetAttackRange(), 2))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks run in a fixed order: barrier disabled, already up, or boss berserk each block it.
    /// Otherwise it is due by time or by damage. For example, with a 10 s regenerate time and a
    /// break at 20 s, at 31 s the gap of 11 exceeds 10 and the result is true.
    /// </summary>
    public bool ShouldActivateBarrier ()
    {
        if (hasBarrier == false)
        {
            return false;
        }

        if (barrier.gameObject.activeSelf)
        {
            return false;
        }

        if (isBerserk)
        {
            return false;
        }

        if (Time.time - lastBarrierBreakTime > barrierRegenerateDuration)
        {
            return true;
        }

        // The percentage of received damage over the max hp.
        float percentOfDamageReceived = receivedDamageWhenBarrierDestroyed / hpMax;

        if (percentOfDamageReceived > receivedDamagePercentToActivateBarrier)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Never triggers again once berserk. The cast makes the HP ratio a floating-point division.
    /// </summary>
    public bool ShouldTurnBerserk ()
    {
        if (isBerserk)
        {
            return false;
        }

        float hpPercentLeft = (float)hp / hpMax;

        if (hpPercentLeft <= hpPercentLeftToTurnBerserk)
        {
            return true;
        }

        return false;
    }

    public void Punch ()
    {
        animationController.Punch();
    }

    /// <summary>
    /// Snaps to face the target before the slam animation starts.
    /// </summary>
    public void SlamAttack ()
    {
        if (currentTarget != null)
        {
            SetLookRotation(currentTarget.transform.position, transform);
        }

        animationController.SlamAttack();
    }

    /// <summary>
    /// Starts the prepare-then-dash coroutine only when there is a current target.
    /// </summary>
    public void DashAttack ()
    {
        if (currentTarget != null)
        {
            StartCoroutine(DashAttack(currentTarget.transform));
        }
    }

    /// <summary>
    /// In the prepare phase the boss turns toward target each frame for the form's prepare
    /// duration. In the dash phase UpdateDashing accelerates it until the dash duration runs out or
    /// a player is hit. The smash animation then starts and its event later calls
    /// OnDashAttackSmashHit.
    /// </summary>
    public IEnumerator DashAttack(Transform target)
    {
        PrepareDashAttack();

        float prepareDuration = isBerserk ? dashPrepareDuration_Berserk : dashPrepareDuration_Normal;
        float elapsedPrepareTime = 0f;

        while (elapsedPrepareTime < prepareDuration)
        {
            elapsedPrepareTime += GameTime.deltaTime;

            LookAt(target.position);

            yield return null;
        }

        StartDashAttack();

        float elapsedDashTime = 0f;
        float dashDuration = isBerserk ? dashDuration_Berserk : dashDuration_Normal;

        while (elapsedDashTime < dashDuration)
        {
            elapsedDashTime += GameTime.deltaTime;

            // Checked after the timer is advanced, so a hit reported during the previous frame
            // ends the dash on this frame.
            if (dashHitTarget)
            {
                break;
            }

            yield return null;
        }

        DashAttackSmash();
    }

    public void PrepareDashAttack ()
    {
        dashChargeEffect.SetActive(true);

        animationController.PrepareDashAttack();
    }

    /// <summary>
    /// dashHitTarget is reset here so that a hit from an earlier dash cannot end this dash
    /// immediately.
    /// </summary>
    public void StartDashAttack ()
    {
        isDashing = true;

        dashHitTarget = false;

        dashLockOnTarget = currentTarget;

        dashChargeEffect.SetActive(false);

        var dashEffect = isBerserk ? dashEffect_Berserk : dashEffect_Normal;
        dashEffect.gameObject.SetActive(true);

        animationController.StartDashAttack();
    }

    /// <summary>
    /// Only hides the charge and dash effects. OnKilled uses it after StopAllCoroutines.
    /// </summary>
    public void CancelDashAttack ()
    {
        dashChargeEffect.SetActive(false);

        var dashEffect = isBerserk ? dashEffect_Berserk : dashEffect_Normal;
        dashEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops dash steering. Velocity is not reset, so UpdateMovement's damping slows the boss from
    /// here.
    /// </summary>
    public void DashAttackSmash ()
    {
        isDashing = false;

        var dashEffect = isBerserk ? dashEffect_Berserk : dashEffect_Normal;
        dashEffect.gameObject.SetActive(false);

        animationController.DashAttackSmash();
    }

    public void Defend ()
    {
        animationController.Defend();
    }

    public void DefendBreakOut ()
    {
        animationController.DefendBreakOut();
    }

    /// <summary>
    /// The berserk look is applied later, when the animation raises ReadyToTurnBerserkEvent. The
    /// speed multiplier also scales the animator.
    /// </summary>
    public void TurnIntoBerserkForm ()
    {
        isBerserk = true;

        attackMultiplier = berserkAttackMultiplier;
        speedMultiplier = berserkSpeedMultiplier;

        animationController.TurnBerserk();
        animationController.SetAnimatorSpeed(speedMultiplier);
    }

    /// <summary>
    /// Calls ToggleBerserkAppearance directly, because there is no animation event to wait for on
    /// death.
    /// </summary>
    private void RevertToNormalForm ()
    {
        isBerserk = false;

        attackMultiplier = 1;
        speedMultiplier = 1;

        animationController.SetAnimatorSpeed(speedMultiplier);

        ToggleBerserkAppearance();
    }

    /// <summary>
    /// Reads isBerserk, so the same method switches the look either way.
    /// </summary>
    private void ToggleBerserkAppearance ()
    {
        berserkEffect.SetActive(isBerserk);

        mainRenderer.materials = isBerserk ? materials_BerserkForm : materials_NormalForm;
    }

    private void OnReadyToTurnBerserk ()
    {
        ToggleBerserkAppearance();
    }

    public void ActivateBarrier()
    {
        animationController.ActivateBarrier();
    }

    public bool IsBarrierActivated ()
    {
        return barrier.gameObject.activeSelf;
    }

    /// <summary>
    /// WaitForSeconds follows Unity's scaled time, not GameTime.
    /// </summary>
    private IEnumerator ActivateHitbox(HitBox hitbox, float duration)
    {
        hitbox.gameObject.SetActive(true);

        yield return new WaitForSeconds(duration);

        hitbox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by the barrier animation event. The barrier's stats are reset before it is shown, and
    /// the damage counter restarts so the damage trigger starts fresh.
    /// </summary>
    private void OnReadyToActivateBarrier ()
    {
        barrier.ResetStats();
        barrier.gameObject.SetActive(true);

        // Reset the received damage value
        receivedDamageWhenBarrierDestroyed = 0;
    }

    /// <summary>
    /// The recorded time starts the barrierRegenerateDuration countdown in ShouldActivateBarrier.
    /// </summary>
    private void OnBarrierBreak (Entity entity, Entity attacker)
    {
        barrier.gameObject.SetActive(false);

        lastBarrierBreakTime = Time.time;
    }

    private void OnSlamHitGround ()
    {
        Vector3 position = transform.position + slamAttackEffectOffset;
        var slamAttackEffectPrefab = isBerserk ? slamAttackEffectPrefab_Berserk : slamAttackEffectPrefab_Normal;
        ExplosionObject effect = ObjectPool.Spawn(slamAttackEffectPrefab, position);
        effect.ownerEntity = this;
        effect.shouldDamageOwnerEntity = false;
        // Damage is read from the prefab rather than the spawned instance. An instance reused from
        // the pool therefore is not multiplied twice. For example, prefab damage 15 with
        // attackMultiplier 2 gives 30.
        effect.explosionDamage = Mathf.RoundToInt(slamAttackEffectPrefab.explosionDamage * attackMultiplier);

        Vector3 slamWavePosition = transform.position + transform.rotation * slamWaveOffset;
        var slamWavePrefab = isBerserk ? slamWavePrefab_Berserk : slamWavePrefab_Normal;
        Projectile slamWave = ObjectPool.Spawn(slamWavePrefab, slamWavePosition);
        slamWave.ownerEntity = this;
        slamWave.transform.rotation = Quaternion.LookRotation(transform.forward);
        // Keeps the prefab's speed but points the wave along the boss's forward axis.
        slamWave.velocity = transform.forward * slamWave.velocity.magnitude;
    }

    /// <summary>
    /// Called by the smash animation event. It opens the form's hitbox for the activation window
    /// and spawns the unleash effect at the rotated offset.
    /// </summary>
    private void OnDashAttackSmashHit ()
    {
        var dashSmashHitBox = isBerserk ? dashSmashHitBox_Berserk : dashSmashHitBox_Normal;
        StartCoroutine(ActivateHitbox(dashSmashHitBox, dashSmashHitboxActivationWindow));

        var dashSmashUnleashEffectPrefab = isBerserk ? dashSmashUnleashEffectPrefab_Berserk : dashSmashUnleashEffectPrefab_Normal;
        Vector3 position = transform.position + transform.rotation * dashSmashUnleashEffectOffset;
        ObjectPool.Spawn(dashSmashUnleashEffectPrefab, position);
    }

    /// <summary>
    /// StopAllCoroutines ends the dash, slam, hitbox and state coroutines running on this boss. The
    /// visible dash and barrier are then cleaned up, normal form is restored and canHit is turned
    /// off.
    /// </summary>
    protected override void OnKilled(Entity attacker)
    {
        base.OnKilled(attacker);

        StopAllCoroutines();

        CancelDashAttack();

        animationController.Defeated();

        barrier.gameObject.SetActive(false);

        RevertToNormalForm();

        canHit = false;

        AudioManager.PlaySoundOneShot(defeatedSound);
    }

    /// <summary>
    /// With shouldCancelActionOnHurt set, knockback is ignored during the berserk transformation
    /// and the dash.
    /// </summary>
    public override void AddForce(Vector3 force, ForceMode forceMode = ForceMode.Force)
    {
        if (isDestroyed)
        {
            return;
        }

        if (shouldCancelActionOnHurt)
        {
            if (stateMachine.currentState is EnemyBoss_Trez_TurnBerserk ||
                stateMachine.currentState is EnemyBoss_Trez_DashAttack)
            {
                return;
            }
        }

        base.AddForce(force, forceMode);
    }

    /// <summary>
    /// Damage is refused while the boss is destroyed or the barrier is up. It is also refused
    /// during the berserk transformation or dash when shouldCancelActionOnHurt is set.
    /// </summary>
    public override void ApplyDamage(
        int damage,
        Vector3 hitPosition,
        Entity attacker,
        bool breakDefense,
        float hurtDuration,
        EntityDamageType damageType,
        Vector3 force,
        ForceMode forceMode)
    {
        if (isDestroyed)
        {
            return;
        }

        if (IsBarrierActivated())
        {
            return;
        }

        if (shouldCancelActionOnHurt)
        {
            // Forbid damage taking when the boss is doing certain things
            if (stateMachine.currentState is EnemyBoss_Trez_TurnBerserk ||
                stateMachine.currentState is EnemyBoss_Trez_DashAttack)
            {
                return;
            }
        }

        // The HP difference after the base call is what gets accumulated. For example, 500 falling
        // to 470 adds 30, and a hit that changes no HP adds 0.
        float hpBefore = hp;

        base.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration, damageType, force, forceMode);

        // Accumulate the received damage for barrier activation
        receivedDamageWhenBarrierDestroyed += hpBefore - hp;

        if (shouldCancelActionOnHurt)
        {
            // Only non-fatal hits interrupt into Standby; a killing hit is left to OnKilled.
            if (hp > 0)
            {
                animationController.StartHurt();

                stateMachine.changeState<EnemyBoss_Trez_Standby>();
            }
        }
    }

    /// <summary>
    /// Any damaged entity slows the boss by speedMultiplierAfterFastCollision, but only a player
    /// ends the dash.
    /// </summary>
    private void OnDashHitTarget (Entity entity)
    {
        if (entity is PlayerEntity)
        {
            dashHitTarget = true;
        }

        velocity *= speedMultiplierAfterFastCollision;
    }

    /// <summary>
    /// Deals the hitbox's damage, rounded to an int, with the boss as attacker. It then applies the
    /// hitbox's force and spawns its hit effect if one is set.
    /// </summary>
    private void OnHitBoxHitTarget (HitBox hitbox, Entity entity)
    {
        if (isDestroyed)
        {
            return;
        }

        entity.ApplyDamage(
            Mathf.RoundToInt(hitbox.damage),
            entity.transform.position,
            this,
            hitbox.breakDefense,
            hitbox.hurtDuration);

        // Force
        entity.AddForce(hitbox.GetHitForce());

        if (hitbox.hitEffectPrefab != null)
        {
            ObjectPool.Spawn(hitbox.hitEffectPrefab, entity.transform.position);
        }
    }

    /// <summary>
    /// An immobilizing effect slows both movement and the animator to paralyzedSpeedMultiplier.
    /// </summary>
    protected override void OnStatusEffectAdded(StatusEffect effect)
    {
        base.OnStatusEffectAdded(effect);

        if (isImmobilize)
        {
            speedMultiplier = paralyzedSpeedMultiplier;

            animationController.SetAnimatorSpeed(speedMultiplier);
        }
    }

    /// <summary>
    /// Restores the form's speed on any removal, whatever other effects remain.
    /// </summary>
    protected override void OnStatusEffectRemoved(StatusEffect effect)
    {
        base.OnStatusEffectRemoved(effect);

        speedMultiplier = isBerserk ? berserkSpeedMultiplier : 1.0f;

        animationController.SetAnimatorSpeed(speedMultiplier);
    }

    /// <summary>
    /// Slows the boss only when all three hold: it is moving fast, the impulse is strong, and the
    /// impulse is almost horizontal. For example, speed 12 against a threshold of 10 and impulse
    /// (150, 0, 0) against 100 multiply velocity by 0.3, while a landing impulse with large y does
    /// not.
    /// </summary>
    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        if (velocity.sqrMagnitude >= Mathf.Pow(minSpeedToSlowDownForFastCollision, 2))
        {
            if (collision.impulse.sqrMagnitude > Mathf.Pow(minCollisionImpulseToSlowDown, 2))
            {
                if (Mathf.Abs(collision.impulse.y) < 0.1f)
                {
                    velocity *= speedMultiplierAfterFastCollision;
                }
            }
        }
    }

    private void OnGameReContinuedAndStarted ()
    {
        gameReContinuedTime = Time.time;
    }

    /// <summary>
    /// Subscribed to the state machine's onStateChanged. It does nothing here and subclasses may
    /// override it.
    /// </summary>
    protected virtual void OnStateChanged ()
    {

    }
}

/// <summary>
/// Waits first for the barrier animation to start and then for it to end, then returns to Standby.
/// The flag keeps the state from leaving on the frames before the animator enters the animation.
/// </summary>
public class EnemyBoss_Trez_ActivateBarrier : SKState<EnemyBoss_Trez>
{
    private bool isActivatingBarrier = false;

    public override void begin()
    {
        base.begin();

        isActivatingBarrier = false;

        _context.ActivateBarrier();
    }

    public override void update(float deltaTime)
    {
        if (isActivatingBarrier == false)
        {
            if (_context.animationController.IsActivatingBarrier())
            {
                isActivatingBarrier = true;
            }
        }

        if (isActivatingBarrier)
        {
            if (_context.animationController.IsActivatingBarrier() == false)
            {
                _context.stateMachine.changeState<EnemyBoss_Trez_Standby>();
                return;
            }
        }
    }

    public override void end()
    {
        base.end();
    }
}

/// <summary>
/// Priority order is barrier, then berserk, then range. Within slam range the boss always slams;
/// otherwise a weighted random choice picks slam or dash.
/// </summary>
public class EnemyBoss_Trez_AttackDecision : SKState<EnemyBoss_Trez>
{
    public override void begin()
    {
        base.begin();
    }

    public override void update(float deltaTime)
    {
        if (_context.ShouldActivateBarrier())
        {
            _context.stateMachine.changeState<EnemyBoss_Trez_ActivateBarrier>();
            return;
        }

        if (_context.ShouldTurnBerserk())
        {
            _context.stateMachine.changeState<EnemyBoss_Trez_TurnBerserk>();
            return;
        }

        Entity target = _context.currentTarget;

        if (target == null || _context.IsCurrentTargetWithinAttackRange() == false)
        {
            _context.stateMachine.changeState<EnemyBoss_Trez_Standby>();
            return;
        }

        Vector3 v = target.transform.position - _context.transform.position;
        v.y = 0;
        float sqrDistanceToTarget = v.sqrMagnitude;

        if (sqrDistanceToTarget < Mathf.Pow(_context.slamAttackRange, 2))
        {
            _context.stateMachine.changeState<EnemyBoss_Trez_SlamAttack>();
            return;
        }

        float[] probabilities = new float[]
        {
            _context.slamAttackProbability,
            _context.dashAttackProbability,
        };

        int index = RandomHelper.ChooseProbability(probabilities);

        if (index == 0)
        {
            _context.stateMachine.changeState<EnemyBoss_Trez_SlamAttack>();
        }
        else
        {
            _context.stateMachine.changeState<EnemyBoss_Trez_DashAttack>();
        }
    }

    public override void end()
    {
        base.end();
    }
}

/// <summary>
/// The state owns one coroutine. Any earlier one is stopped before a new one starts, and end stops
/// it, so a hurt interrupt leaves the state cleanly.
/// </summary>
public class EnemyBoss_Trez_DashAttack : SKState<EnemyBoss_Trez>
{
    private Coroutine attackCoroutine;

    public override void begin()
    {
        base.begin();

        if (attackCoroutine != null)
        {
            _context.StopCoroutine(attackCoroutine);
        }

        attackCoroutine = _context.StartCoroutine(UpdateDashAttack());
    }

    public override void update(float deltaTime)
    {
        
    }

    /// <summary>
    /// Waits for the dash animation to begin and then to finish before deciding the next attack.
    /// </summary>
    private IEnumerator UpdateDashAttack()
    {
        _context.DashAttack();

        while (_context.animationController.IsPlayingDashAttack() == false)
        {
            yield return null;
        }

        while (_context.animationController.IsPlayingDashAttack())
        {
            yield return null;
        }

        _context.stateMachine.changeState<EnemyBoss_Trez_AttackDecision>();
    }

    public override void end()
    {
        base.end();

        if (attackCoroutine != null)
        {
            _context.StopCoroutine(attackCoroutine);
        }
    }
}

/// <summary>
/// Switches to Standby from begin. While Standby finds nothing to do, the boss therefore alternates
/// between Idle and Standby.
/// </summary>
public class EnemyBoss_Trez_Idle : SKState<EnemyBoss_Trez>
{
    public override void begin()
    {
        base.begin();

        _context.Idle();

        _context.stateMachine.changeState<EnemyBoss_Trez_Standby>();
    }

    public override void update(float deltaTime)
    {
        
    }

    public override void end()
    {
        base.end();
    }
}

/// <summary>
/// Walks straight at the target. It hands over to AttackDecision only after minPursueDuration has
/// passed and the target is in range, so the boss keeps walking at least that long.
/// </summary>
public class EnemyBoss_Trez_PursueTarget : SKState<EnemyBoss_Trez>
{
    public float minPursueDuration = 1f;

    float elapsedPursueTime;

    public override void begin()
    {
        base.begin();
        
        elapsedPursueTime = 0;

        _context.isMoving = true;
    }

    public override void update(float deltaTime)
    {
        Entity target = _context.currentTarget;

        if (target == null)
        {
            _context.stateMachine.changeState<EnemyBoss_Trez_Standby>();
            return;
        }

        elapsedPursueTime += deltaTime;

        if (elapsedPursueTime > minPursueDuration && _context.IsCurrentTargetWithinAttackRange())
        {
            _context.stateMachine.changeState<EnemyBoss_Trez_AttackDecision>();
            return;
        }

        Vector3 v = target.transform.position - _context.transform.position;
        v.y = 0;

        // Sets velocity directly each frame, not adding to it, so walking speed is walkAccel *
        // speedMultiplier.
        _context.velocity = v.normalized * _context.walkAccel * _context.speedMultiplier;

        // Faces the direction of travel.
        _context.SetLookRotation(
            _context.transform.position + _context.velocity,
            _context.transform);
    }

    public override void end()
    {
        base.end();
        
        // Clearing isMoving lets UpdateMovement's damping stop the boss.
        _context.isMoving = false;
    }
}

/// <summary>
/// Picks the slam count on entry. For each slam it faces the target, waits for the animation to
/// start and end, then waits the form's interval before the next.
/// </summary>
public class EnemyBoss_Trez_SlamAttack : SKState<EnemyBoss_Trez>
{
    private int slamCount;
    private Coroutine attackCoroutine;

    public override void begin()
    {
        base.begin();

        IntRange slameCountRange = _context.isBerserk ? _context.slameCountRange_Berserk : _context.slameCountRange_Normal;
        slamCount = (int)slameCountRange;

        if (attackCoroutine != null)
        {
            _context.StopCoroutine(attackCoroutine);
        }

        attackCoroutine = _context.StartCoroutine(UpdateSlamAttack());
    }

    public override void update(float deltaTime)
    {
        
    }

    private IEnumerator UpdateSlamAttack()
    {
        for (int i = 0; i < slamCount; i++)
        {
            // Ends the series early if the target is lost.
            if (_context.currentTarget == null)
            {
                break;
            }

            _context.SlamAttack();

            while (_context.animationController.IsPlayingSlamAttack() == false)
            {
                yield return null;
            }

            while (_context.animationController.IsPlayingSlamAttack())
            {
                yield return null;
            }

            float slamInterval = _context.isBerserk ? _context.slameInterval_Berserk : _context.slameInterval_Normal;
            yield return new WaitForSeconds(slamInterval);
        }

        _context.stateMachine.changeState<EnemyBoss_Trez_AttackDecision>();
    }

    public override void end()
    {
        base.end();

        if (attackCoroutine != null)
        {
            _context.StopCoroutine(attackCoroutine);
        }
    }
}

/// <summary>
/// Makes decisions only when the boss is grounded and not hurt (when shouldCancelActionOnHurt is
/// set). If no decision is made, it goes to Idle.
/// </summary>
public class EnemyBoss_Trez_Standby : SKState<EnemyBoss_Trez>
{
    public override void begin()
    {
        base.begin();
    }

    public override void update(float deltaTime)
    {
        bool decideAttack = true;

        if (_context.isGrounded == false)
        {
            decideAttack = false;
        }

        if (_context.shouldCancelActionOnHurt && _context.isHurt)
        {
            decideAttack = false;
        }

        if (decideAttack)
        {
            if (_context.ShouldActivateBarrier())
            {
                _context.stateMachine.changeState<EnemyBoss_Trez_ActivateBarrier>();
                return;
            }

            if (_context.ShouldTurnBerserk())
            {
                _context.stateMachine.changeState<EnemyBoss_Trez_TurnBerserk>();
                return;
            }

            if (_context.IsCurrentTargetWithinAttackRange())
            {
                _context.stateMachine.changeState<EnemyBoss_Trez_AttackDecision>();
                return;
            }

            if (_context.currentTarget != null)
            {
                _context.stateMachine.changeState<EnemyBoss_Trez_PursueTarget>();
                return;
            }
        }

        _context.stateMachine.changeState<EnemyBoss_Trez_Idle>();
    }

    public override void end()
    {
        base.end();
    }
}

/// <summary>
/// Uses the same two-phase wait as the barrier state, this time on the berserk animation, then
/// returns to Standby.
/// </summary>
public class EnemyBoss_Trez_TurnBerserk : SKState<EnemyBoss_Trez>
{
    private bool isPlayingBerserk;

    public override void begin()
    {
        base.begin();

        isPlayingBerserk = false;

        _context.TurnIntoBerserkForm();
    }

    public override void update(float deltaTime)
    {
        if (isPlayingBerserk == false)
        {
            if (_context.animationController.IsPlayingBerserk())
            {
                isPlayingBerserk = true;
            }
        }

        if (isPlayingBerserk)
        {
            if (_context.animationController.IsPlayingBerserk() == false)
            {
                _context.stateMachine.changeState<EnemyBoss_Trez_Standby>();
                return;
            }
        }
    }

    public override void end()
    {
        base.end();
    }
}
