using System.Collections;
using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Boss controller driven by a StateKit state machine; states read and change it through the public
/// members below.
/// </summary>
public class Enemy_Dos_BossMode : GenericEnemy
{
    public SKStateMachine<Enemy_Dos_BossMode> stateMachine { get; private set; }
    public System.Type selectedAttackStateType { get; set; }
    public AnimatorController_Dos animationController;
    public EntityModelBinder entityModelBinder;
    public CombatWeapon combatWeapon;
    public IllusionaryEntityController illusionaryEntityController;
    [Space]
    public float throwPinsLinearDelay = 0.2f;
    public float throwPinsLinearInterval = 0.3f;
    public float throwPinsLinearCooldownDuration = 0.3f;
    public float throwPinsLinearAimLookAheadTimeMultiplier = 5f;
    public IntRange throwPinLinearCountRange = new IntRange(3, 5);
    public int bossLevel;
    [Space]
    public int throwPinsRadialProjectileCount = 5;
    public int throwPinsRadialAngleInterval = 10;
    [Space]
    public ProjectileWeapon[] pinProjectileWeapons;
    public Transform pinFiringPoint_LeftHand;
    public Transform pinFiringPoint_RightHand;
    public Transform pinFiringPoint_Radial;
    public float throwPinsRadialAimLookAheadTimeMultiplier = 1f;
    public float throwPinsRadialCooldownDuration = 0.5f;
    [Space]
    public float meleeAttackCooldownDuration = 1f;
    public float meleeIllusionaryDuration = 4f;
    [Space]
    public float evadeForce = 20f;
    public float evadeSlowDownTimeScale = 0.1f;
    public float evadeSlowDownTimeDuration = 0.02f;
    public float evadeIllusionaryDuration = 3f;
    [Space]
    public FloatRange attackIntervalRange = new FloatRange(2f, 4f);
    public float pursueAttackDistanceMin = 8f;
    public float counterAttackThrowPinsProbability = 0.3f;
    public float counterAttackNearDistance = 1.5f;
    public ExplosionObject[] airDropSmashEffectPrefabs;
    public Vector3 airDropSmashEffectOffset;
    public Transform evadeEffectPrefab;
    public Vector3 evadeEffectOffset;
    public ProjectileWeapon slashBeamWeapon;
    public float slashBeamCooldownDuration = 0.5f;
    public GameObject preAttackIndicator;
    public float preAttackStandbyDuration = 0.3f;
    [Space]
    public float hpPercentLeftToPowerUp = 0.3f;
    public float powerUpDuration = 1f;
    public float maxImmobilizeDuration = 3f;
    [Space]
    public bool addCameraLockOnTargetOnStart = true;
    private EntityModel_Dos entityModel;
    private int lastThrowPinHand = 1;
    private Coroutine throwPinsLinearCoroutine;
    private Coroutine turnIllusionaryCoroutine;
    private float preAttackStandbyStartTime;
    private float elapsedImmobilzeTime;

    protected override void Start()
    {
        base.Start();
        animationController.ThrowPinsRadial_ReadyToThrowEvent += OnThrowPinsRadial_ReadyToThrow;
        animationController.PlasmaSlashBeam_ReadyToSpawnEvent += OnPlasmaSlashBeam_ReadyToSpawn;
        animationController.AirDropSmashLandedEvent += OnAirDropSmashLanded;
        entityModelBinder.EntityModelSetEvent += OnEntityModelSet;
        // Called once directly because a model may already be set before the event subscription
        // exists.
        OnEntityModelSet(entityModelBinder.selectedEntityModel);

        InitializeStateMachine();
        UpdateAnimator();
        if (currentTarget != null)
        {
            OnTargetDetected();
        }

        if (addCameraLockOnTargetOnStart)
        {
            Singleton<MainCameraController>.instance.AddLockedOnTarget(transform, gameObject);
        }
    }

    protected override void Update()
    {
        // Start Game.
        if (Singleton<GameManager>.instance.gameState != GameState.Started)
        {
            return;
        }

        // Defeated.
        if (isDestroyed)
        {
            return;
        }

        // Immobilize.
        if (isHurt || isImmobilize)
        {
            elapsedImmobilzeTime += Time.deltaTime;
            if (elapsedImmobilzeTime > maxImmobilizeDuration)
            {
                elapsedImmobilzeTime = 0f;
                CancelHurt();
                statusEffectController.ClearAll();
                stateMachine.changeState<Enemy_Dos_State_Evade>();
            }
            return;
        }
        // Reset on any normal frame so the cap measures one continuous lock.
        elapsedImmobilzeTime = 0f;

        // Normal states.
        base.Update();
        // Uses GameTime.deltaTime here, while the immobilize timer uses Time.deltaTime.
        stateMachine.update(GameTime.deltaTime);
        UpdateMovement();

        // Update animations.
        UpdateAnimator();

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            stateMachine.changeState<Enemy_Dos_State_ThrowPinsLinear>();
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            TriggerThrowPinsRadial();
            stateMachine.changeState<Enemy_Dos_State_ThrowPinsRadial>();
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            stateMachine.changeState<Enemy_Dos_State_MeleeAttack>();
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            stateMachine.changeState<Enemy_Dos_State_PowerUp>();
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        StopVelocity();
        UpdateAnimator();
    }

    public override void StopVelocity()
    {
        // Stop move velocity.
        base.StopVelocity();
        // Stop movement and layout velocity.
        velocity = Vector3.zero;
        // Stop animation.
        UpdateAnimator();
    }

    protected virtual void InitializeStateMachine()
    {
        // Standby is the initial state; every state a changeState call targets must be added here,
        // or that transition cannot be resolved.
        stateMachine = new SKStateMachine<Enemy_Dos_BossMode>(this, new Enemy_Dos_State_Standby());
        stateMachine.addState(new Enemy_Dos_State_Evade());
        stateMachine.addState(new Enemy_Dos_State_ThrowPinsLinear());
        stateMachine.addState(new Enemy_Dos_State_ThrowPinsRadial());
        stateMachine.addState(new Enemy_Dos_State_PlasmaSlashBeam());
        stateMachine.addState(new Enemy_Dos_State_MeleeAttack());
        stateMachine.addState(new Enemy_Dos_State_CounterAttack());
        stateMachine.addState(new Enemy_Dos_State_AttackDecision());
        stateMachine.addState(new Enemy_Dos_State_PowerUp());
        stateMachine.addState(new Enemy_Dos_State_PreAttack());
        stateMachine.addState(new Enemy_Dos_State_Hurt());
        stateMachine.addState(new Enemy_Dos_State_Immobilize());
        stateMachine.addState(new Enemy_Dos_State_Defeated());
        stateMachine.onStateChanged += OnStateChanged;
    }

    protected virtual void UpdateAnimator()
    {
        if (animationController != null
            && animationController.isActiveAndEnabled)
        {
            animationController.UpdateGrounded(isGrounded);
            animationController.UpdateSpeed(velocity);
            animationController.UpdateFalling(IsFalling());
        }
    }

    protected bool IsFalling()
    {
        if (isGrounded)
        {
            return false;
        }

        if (_rigidbody != null)
        {
            if (_rigidbody.velocity.y < 0)
            {
                return true;
            }
        }

        if (velocity.y < 0)
        {
            return true;
        }
        return false;
    }

    public override void ResetStats()
    {
        base.ResetStats();
        LostCurrentTarget();
        if (stateMachine != null)
        {
            stateMachine.changeState<Enemy_Dos_State_Standby>();
        }
    }

    /// <summary>
    /// Stores the attack to run and routes through PreAttack, which reads selectedAttackStateType
    /// once its warning delay has passed.
    /// </summary>
    public void StartAttackStandby(System.Type nextAttackStateType)
    {
        selectedAttackStateType = nextAttackStateType;
        stateMachine.changeState<Enemy_Dos_State_PreAttack>();
    }

    public void ShowPreAttackIndicator()
    {
        preAttackIndicator.SetActive(true);
    }

    /// <summary>
    /// Perfect evade makes damage collisions ignored and shows the illusionary effect; every enable
    /// must be paired with CancelPerfectEvade, which the states do in end().
    /// </summary>
    public void EnablePerfectEvade()
    {
        ignoreDamageCollision = true;
        TurnIllusionary();
    }

    public void CancelPerfectEvade()
    {
        ignoreDamageCollision = false;
        CancelIllusionary();
    }

    public void StartEvade()
    {
        animationController.TriggerEvade();
        StartCoroutine(SlowDownTime());

        // Apply force.
        Vector3 forwardDirection = -transform.forward;
        AddForce(forwardDirection * evadeForce, ForceMode.Force);

        // Show evade effect.
        if (evadeEffectPrefab != null)
        {
            ObjectPool.Spawn(evadeEffectPrefab, transform.position + evadeEffectOffset);
        }
    }

    /// <summary>
    /// Slows global time briefly; with the defaults time runs at 0.1x for 0.02s. WaitForSeconds
    /// counts scaled time, so the real pause is about ten times longer.
    /// </summary>
    IEnumerator SlowDownTime()
    {
        Time.timeScale = evadeSlowDownTimeScale;
        yield return new WaitForSeconds(evadeSlowDownTimeDuration);
        Singleton<GameManager>.instance.ResetTimeScale();
    }

    private void TurnIllusionary()
    {
        illusionaryEntityController.TurnIllusionary();
    }

    private void CancelIllusionary()
    {
        illusionaryEntityController.CancelIllusionary();
    }

    /// <summary>
    /// Level 1 is normal; any level above 1 counts as powered up.
    /// </summary>
    public bool IsPowerUp()
    {
        return bossLevel > 1;
    }

    public bool ShouldPowerUp()
    {
        if (IsPowerUp())
        {
            return false;
        }

        // Example: hp 30 of hpMax 100 gives 0.3, which meets the default 0.3 threshold. The float
        // cast avoids integer division truncating to 0.
        float hpPercent = (float)hp / hpMax;
        if (hpPercent <= hpPercentLeftToPowerUp)
        {
            return true;
        }
        return false;
    }

    public void ActivatePowerUp()
    {
        bossLevel = 2;
        entityModel.TogglePowerUpEffect(true);
    }

    public void CancelPowerUp()
    {
        bossLevel = 1;
        entityModel.TogglePowerUpEffect(false);
    }

    public void TogglePlasmaBlades(bool active)
    {
        entityModel.TogglePlasmaBlades(active);
    }

    public void ToggleElectricField(bool active)
    {
        entityModel.ToggleElectricField(active);
    }

    public void TriggerThrowPinsLinear()
    {
        CancelThrowPinsLinear();
        throwPinsLinearCoroutine = StartCoroutine(ThrowPinsLinear());
    }

    public void CancelThrowPinsLinear()
    {
        if (throwPinsLinearCoroutine != null)
        {
            StopCoroutine(throwPinsLinearCoroutine);
            throwPinsLinearCoroutine = null;
        }
    }

    /// <summary>
    /// Alternates hands on each call, because the stored hand is negated every time: with the
    /// initial 1, the first throw uses the left hand (-1).
    /// </summary>
    private IEnumerator ThrowPinsLinear()
    {
        int hand = lastThrowPinHand * -1;
        lastThrowPinHand = hand;

        animationController.TriggerThrowPinsLinear(hand);
        yield return new WaitForSeconds(throwPinsLinearDelay);

        Transform firingPoint = null;
        if (hand < 0)
        {
            firingPoint = pinFiringPoint_LeftHand;
        }
        else
        {
            firingPoint = pinFiringPoint_RightHand;
        }

        FirePinProjectile(firingPoint.position, firingPoint.rotation);
    }

    private void OnThrowPinsLinear_ReadyToThrow(int hand)
    {
        Transform firingPoint = null;
        if (hand < 0)
        {
            firingPoint = pinFiringPoint_LeftHand;
        }
        else
        {
            firingPoint = pinFiringPoint_RightHand;
        }

        FirePinProjectile(firingPoint.position, firingPoint.rotation);
    }

    public void TriggerThrowPinsRadial()
    {
        animationController.TriggerThrowPinsRadial();
    }

    private void OnThrowPinsRadial_ReadyToThrow()
    {
        for (int i = 0; i < throwPinsRadialProjectileCount; i++)
        {
            Vector3 direction = pinFiringPoint_Radial.forward;
            // Centres the fan on forward: 5 pins at 10 degrees give a start of -20, so the angles
            // are -20, -10, 0, 10, 20.
            float angleForAll = -(throwPinsRadialAngleInterval / 2f) * (throwPinsRadialProjectileCount - 1);
            float angleForIndex = angleForAll + i * throwPinsRadialAngleInterval;
            direction = Quaternion.Euler(0, angleForIndex, 0) * direction;

            Vector3 position = pinFiringPoint_Radial.position;
            Quaternion rotation = Quaternion.LookRotation(direction);
            FirePinProjectile(position, rotation);
        }
    }

    private void FirePinProjectile(Vector3 position, Quaternion rotation)
    {
        ProjectileWeapon projectile = GetPinProjectileWeapon();
        projectile.firingPoint.position = position;
        projectile.firingPoint.rotation = rotation;
        projectile.Fire();
    }

    private ProjectileWeapon GetPinProjectileWeapon()
    {
        // Chooses the weapon by boss level, clamped so levels beyond the array use the last entry
        // and level 0 uses the first.
        int index = Mathf.Clamp(bossLevel - 1, 0, pinProjectileWeapons.Length - 1);
        return pinProjectileWeapons[index];
    }

    public void TriggerPlasmaSlashBeam()
    {
        animationController.TriggerPlasmaSlashBeam();
    }

    private void OnPlasmaSlashBeam_ReadyToSpawn()
    {
        slashBeamWeapon.Fire();
    }

    private void OnAirDropSmashLanded()
    {
        // Update effect by boss level.
        int index = Mathf.Clamp(bossLevel - 1, 0, airDropSmashEffectPrefabs.Length - 1);
        ExplosionObject airPrefab = airDropSmashEffectPrefabs[index];

        // Spawn.
        ExplosionObject spawnedExplosion = ObjectPool.Spawn(airPrefab);
        spawnedExplosion.transform.position = transform.position + airDropSmashEffectOffset;
        spawnedExplosion.transform.rotation = transform.rotation;
        spawnedExplosion.ownerEntity = this;
    }

    private void OnEntityModelSet(EntityModel model)
    {
        // A model of another type leaves entityModel null, and later toggles would then throw.
        entityModel = model as EntityModel_Dos;
        if (entityModel != null)
        {
            entityModel.hitboxBinder.Initialize(this);
            entityModel.InitializeElectricFieldDamageTrigger(this);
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
        if (animationController != null)
        {
            animationController.animator.enabled = false;
        }
    }

    public override void OnHurt(Entity attacker, bool shouldCancelAction)
    {
        base.OnHurt(attacker, shouldCancelAction);
        // Only a hurt that cancels the action and has a positive duration interrupts the current
        // attack.
        if (animationController != null
            && shouldCancelAction
            && hurtDuration > 0)
        {
            animationController.StartHurt();
            combatWeapon.Cancel();
            stateMachine.changeState<Enemy_Dos_State_Hurt>();
        }
    }

    protected override void OnKilled(Entity attacker)
    {
        base.OnKilled(attacker);
        canHit = false;
        StopVelocity();
        CancelForce();
        CancelPowerUp();
        CancelIllusionary();
        stateMachine.changeState<Enemy_Dos_State_Defeated>();
    }

    protected override void OnCollidedWithEntity(Entity entity, Vector3 contactPoint)
    {
        // Do not act while being hurt.
        if (isHurt)
        {
            return;
        }

        if (entity.invisible)
        {
            return;
        }

        base.OnCollidedWithEntity(entity, contactPoint);

        // Detect target.
        if ((currentTarget == null)
            && (entity is PlayerEntity))
        {
            currentTarget = entity;
            OnTargetDetected();
        }
    }

    protected override void OnGameCompletedOrGameOver()
    {
        base.OnGameCompletedOrGameOver();
        stateMachine.changeState<Enemy_Dos_State_Standby>();
    }

    protected override void OnStatusEffectAdded(StatusEffect effect)
    {
        base.OnStatusEffectAdded(effect);

        if (isImmobilize)
        {
            StopVelocity();
            stateMachine.changeState<Enemy_Dos_State_Immobilize>();
        }
    }

    protected virtual void OnStateChanged()
    {
    }

    public override void OnDamagePassedBy(Entity attacker)
    {
        // Called when damage passes by without hitting; it starts an evade unless the boss is
        // attacking, hurt or immobilized.
        base.OnDamagePassedBy(attacker);

        // Do not evade if attacking.
        if (animationController.IsAttacking())
        {
            return;
        }

        // Do not evade if being hurt or immobilized.
        if (isHurt || isImmobilize)
        {
            return;
        }

        // Evade.
        stateMachine.changeState<Enemy_Dos_State_Evade>();
    }

    public override void OnEnterPit()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;
    }
}
