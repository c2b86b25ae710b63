using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Prime31;
using Prime31.StateKit;
using UnityEngine;

/// <summary>
/// Base for enemy soldiers driven by a StateKit machine. Subclasses supply the attack range, and
/// they may add states by overriding InitializeStateMachine.
/// </summary>
public abstract class EnemyCodeMercenary : GenericEnemy {
    public bool shouldStayGrounded = true;
    public float accel = 10f;
    public float drag = 10f;
    public AnimatorController_CodeMercenary animationController;
    public WaypointMover patrolMover;

    public float walkAccel = 20f;
    public float walkSpeed = 5f;
    public float runAccel = 40f;
    public float runSpeed = 10f;
    [Space]
    public float standbyPositionArrivedDistance = 1f;
    public float standbyRotationTweenDuration = 1f;
    [Space]
    public bool shouldMoveToInspectPositionOnAlert = true;
    public bool shouldMoveToSeekPosition = true;
    public float seekPathInterval = 0.5f;
    public float seekTargetLostIdleDuration = 1.5f;
    public float seekPositionRandomOffset = 1f;

    [Space]
    // Inspect
    public float inspectPositionArrivedDistance = 1.5f;
    public float inspectMovementDurationMax = 10f;
    public float inspectSuspicionDuration = 1f;
    public float inspectObservationDuration = 4f;
    [Space]
    // Evade
    public float evadeForce = 20f;
    public float evadeSlowDownTimeScale = 0.1f;
    public float evadeSlowDownTimeDuration = 0.02f;
    public float maxEvadeCooldown = 3f;
    public float maxTargetFacingSelfAngle = 60;
    public Transform evadeEffectPrefab;
    public Vector3 evadeEffectOffset;

    // Tired
    public float maxTiredDuration = 2f;

    public bool velocityFollowTarget;

    // Pathfinder
    public AstarPathMover pathfinderMover;

    [Space]
    public bool hasAttackDecision = true;
    public bool shouldStopSeekingForAWhile;
    public bool shouldUpdateWhenHurt;

    private InvisibleRenderer[] invisibleRenderers;
    private bool evadeRight;

    public float movementSpeed { get; set; }

    public Nullable<Vector3> inspectPosition { get; set; }

    public SKStateMachine<EnemyCodeMercenary> stateMachine { get; protected set; }

    public float elapsedCooldownTime { get; set; }

    public bool isEvading { get; set; }

    public bool evadeOnCooldown { get; set; }

    protected override void Start() {
        base.Start();

        InitializeStateMachine();
        UpdateAnimator();
        FindInvisibleRenderers();

        if (currentTarget != null) {
            OnTargetDetected();
        }
    }

    protected override void Update() {
        // While hurt, the state machine and movement are skipped, but a melee dodge can still be
        // attempted.
        if (isHurt && !shouldUpdateWhenHurt) {
            EvadeMeleeAttack();
            return;
        }

        // Should not do updates when game is not running
        if (Singleton<GameManager>.instance.gameState != GameState.Started) {
            return;
        }
        base.Update();

        // While on evade post cooldown, cooldown time most increase by time
        if (evadeOnCooldown) {
            // The cooldown counts unscaled frame time, so the evade slow-motion and other GameTime
            // scaling do not stretch it.
            elapsedCooldownTime += Time.deltaTime; // Note: DO NOT USE GAME TIME, cooldown basis is reltime and not game time!
            if (elapsedCooldownTime > maxEvadeCooldown) {
                elapsedCooldownTime = 0;
                evadeOnCooldown = false;
            }
        }



        // StatusEffects and Entity Attachments only
        if (!shouldRunUpdateInThisFrame) {
            return;
        }

        // State Machine Update
        stateMachine.update(GameTime.deltaTime);

        // Standing in air? Stop moving
        if (shouldStayGrounded && !isGrounded) {
            movementSpeed = 0;
        }

        // Implment Movespeed Cap
        if (movementSpeed <= 0) {
            Vector3 nextPosition = velocity * drag * GameTime.deltaTime;
            if (nextPosition.sqrMagnitude > velocity.sqrMagnitude) {
                velocity = Vector3.zero;
            } else {
                velocity -= nextPosition;
            }
        } else if (velocity.sqrMagnitude > movementSpeed * movementSpeed) {
            // Cap velocity to move speed
            velocity = velocity.normalized * movementSpeed;
        }

        // Move
        UpdateMovement();

        // Animator
        UpdateAnimator();

        // Evade Melee Heal
        EvadeMeleeAttack();
    }

    protected override void OnDisable() {
        // Returns to Standby when disabled so that a re-enabled enemy does not resume a stale
        // chase or evade.
        base.OnDisable();
        if (stateMachine != null) {
            stateMachine.changeState<EnemyCodeMercenaryState_Standby>();
        }
        StopVelocity();
        UpdateAnimator();
    }

    public override void StopVelocity() {
        base.StopVelocity();
        movementSpeed = 0;
        velocity = Vector3.zero;
        UpdateAnimator();
    }

    protected virtual void InitializeStateMachine() {
        // Standby is the initial state. Every other state must be added here before changeState
        // can reach it.
        stateMachine = new SKStateMachine<EnemyCodeMercenary>(this, new EnemyCodeMercenaryState_Standby());
        stateMachine.addState(new EnemyCodeMercenaryState_Idle());
        stateMachine.addState(new EnemyCodeMercenaryState_Patrol());
        stateMachine.addState(new EnemyCodeMercenaryState_Alert());
        stateMachine.addState(new EnemyCodeMercenaryState_Inspect());

        stateMachine.addState(new EnemyCodeMercenaryState_Seek());
        stateMachine.addState(new EnemyCodeMercenaryState_Evade());
        stateMachine.addState(new EnemyCodeMercenaryState_Tired());

        stateMachine.onStateChanged += OnStateChanged;
    }

    // Getters
    public virtual float GetShootingRange() { return 0; }
    public abstract float GetAttackRange();

    protected virtual void UpdateAnimator() {
        if (animationController != null && animationController.isActiveAndEnabled) {
            animationController.UpdateGrounded(isGrounded);
            animationController.UpdatePlanarSpeed(movementSpeed);
            animationController.UpdateSpeed(velocity);
            animationController.UpdateFalling(IsFalling());
        }
    }

    // Utility
    // Note: This method take in accel, so we can go from dash to light look around
    public void UpdateVelocityTowards(Vector3 targetPosition, float accel, float movementSpeed) {
        LookAt(targetPosition, true);
        this.movementSpeed = movementSpeed;
        this.accel = accel;

        // Move
        Vector3 direction = new Vector3();
        // When velocityFollowTarget is false, the push follows the facing set by LookAt, which may
        // still be turning.
        if (velocityFollowTarget) {
            direction = targetPosition - transform.position;
            direction.y = 0;
            direction.Normalize();
        } else {
            direction = transform.forward;
        }
        // This is a per-frame acceleration, not an absolute speed. The cap in Update limits the
        // result.
        velocity += direction * accel * GameTime.deltaTime;
    }

    /// <summary>
    /// Investigation starts only from Idle or Patrol, only with no target, and only when not hurt
    /// or destroyed. A noise heard during Alert, Seek, Evade or Tired is ignored.
    /// </summary>
    public void TryInspect(Vector3 position) {
        if (isHurt || isDestroyed) { return; }
        if (currentTarget != null) { return; }
        if (stateMachine.currentState is EnemyCodeMercenaryState_Inspect) { return; }
        if (!(stateMachine.currentState is EnemyCodeMercenaryState_Idle) &&
            !(stateMachine.currentState is EnemyCodeMercenaryState_Patrol)) {
            return;
        }
        if (shouldStopSeekingForAWhile) { return; }

        inspectPosition = position;
        stateMachine.changeState<EnemyCodeMercenaryState_Inspect>();
    }

    public void CancelInspect() {
        inspectPosition = null;
    }

    protected bool IsFalling() {
        if (isGrounded) { return false; }
        if (_rigidbody != null) {
            if (_rigidbody.velocity.y < 0) { return true; }
        }
        if (velocity.y < 0) { return true; }
        return false;
    }

    public override void ResetStats() {
        base.ResetStats();
        LostCurrentTarget();
        // we need to reset state after we reset stat as some stat vars are being used in state
        if (stateMachine != null) {
            stateMachine.changeState<EnemyCodeMercenaryState_Standby>();
        }
    }

    protected override void OnVisible(VisibilityEventRelay sender) {
        base.OnVisible(sender);
        if (animationController != null) {
            animationController.animator.enabled = true;
        }
    }

    protected override void OnInvisible(VisibilityEventRelay sender) {
        base.OnInvisible(sender);
        if (animationController != null) {
            animationController.animator.enabled = false;
        }
    }

    public override void OnHurt(Entity attacker, bool shouldCancelAction) {
        base.OnHurt(attacker, shouldCancelAction);

        if (animationController != null) {
            if (shouldCancelAction && hurtDuration > 0) {
                animationController.StartHurt();
            }
        }

        // Being hit while alerted re-targets the alert onto the attacker's current position and
        // restarts its idle timer.
        if (stateMachine != null && stateMachine.currentState is EnemyCodeMercenaryState_Alert
            && currentTarget != null) {
            EnemyCodeMercenaryState_Alert alertState = (EnemyCodeMercenaryState_Alert)stateMachine.currentState;
            alertState.inspectPosition = currentTarget.transform.position;
            alertState.begin();
        }
    }

    protected override void OnTargetDetected() {
        base.OnTargetDetected();
        if (currentTarget == null) { return; }

        // An enemy already seeking is not knocked back into Alert. begin is called again so the
        // new inspectPosition takes effect.
        if (stateMachine != null && !(stateMachine.currentState is EnemyCodeMercenaryState_Seek)) {
            EnemyCodeMercenaryState_Alert alertState = stateMachine.changeState<EnemyCodeMercenaryState_Alert>();
            alertState.inspectPosition = currentTarget.transform.position;
            alertState.begin();
        }
    }

    protected override void OnCollidedWithEntity(Entity entity, Vector3 contactPoint) {
        // Hurt enemies and invisible entities never start a fight by bumping into them.
        if (isHurt) {
            return;
        }
        if (entity.invisible) {
            return;
        }
        base.OnCollidedWithEntity(entity, contactPoint);

        // Touching the player acts as detection when no target is set yet.
        if (currentTarget == null && entity is PlayerEntity) {
            currentTarget = entity;
            OnTargetDetected();
        }
    }

    protected override void OnGameCompletedOrGameOver() {
        base.OnGameCompletedOrGameOver();
        stateMachine.changeState<EnemyCodeMercenaryState_Standby>();
    }

    protected override void OnStatusEffectAdded(StatusEffect effect) {
        base.OnStatusEffectAdded(effect);
        if (isImmobilize) {
            StopVelocity();
        }
    }

    // Sensor
    protected override void OnSensorDetected(EntitySenseTrigger senseTrigger) {
        base.OnSensorDetected(senseTrigger);

        // 1. Find direction of sense anchor position to self position
        Vector3 direction2D = (senseTrigger.source.position - transform.position);
        direction2D.y = 0;

        // 2. Move from sense anchor towards the direction by anchor radius
        Vector3 inspectPosition = senseTrigger.source.position - (direction2D.normalized * senseTrigger.sourceRadius);

        // 3. Register inspect position
        TryInspect(inspectPosition);
    }

    // State
    protected virtual void OnStateChanged() {

    }

    // Damage Avoidance
    public override void OnDamagePassedBy(Entity attacker) {
        base.OnDamagePassedBy(attacker);
        // Hurt or immobilized enemies cannot dodge passing damage.
        if (isHurt || isImmobilize) {
            return;
        }
        stateMachine.changeState<EnemyCodeMercenaryState_Evade>();
    }

    // Invisibility
    public void BeInvisible(bool isActivated) {
        invisible = isActivated;
        if (invisibleRenderers != null && invisibleRenderers.Length > 0) {
            for (int i = 0; i < invisibleRenderers.Length; i++) {
                invisibleRenderers[i].invisible = isActivated;
            }
        }
    }

    // Invisibility Notes:
    // We have overwriten invisibility definition and changed it in 3 ways
    // 1. When character is seek, pathfind move will be invisible
    // 2. Alert state will be invisible
    // 3. Charcter hp bar will always be visible during invisible
    private void FindInvisibleRenderers() {
        // This needs animationController assigned. Start calls it, so a missing controller throws
        // there.
        Transform animationRoot = animationController.transform;
        if (animationRoot != null) {
            invisibleRenderers = animationRoot.GetComponentsInChildren<InvisibleRenderer>();
        }
    }

    // Evade 
    // Note: Evade has two parts 1) The automatic evade which trigger and destroy a projectile that nears the collider. 
    // 2) when a player attack enough to hit the enemy, automatic evade will not be triggered to perform a melee heal.
    // 3) once the melee heal is performed, the enemy enter an evade-cooldown period which they are now damageable until cooldown ended.
    // Performing an Evade
    public void StartEvade() {
        isEvading = true;
        Vector3 evadeDirection = GetEvadeDirection();
        if (evadeRight) {
            animationController.TriggerEvadeRight();
        } else {
            animationController.TriggerEvadeLeft();   
        }
        AddForce(evadeDirection * evadeForce, ForceMode.Force);
        // Spawn VFX
        if (evadeEffectPrefab != null) {
            // The spawn uses the world-space offset and does not follow the enemy's rotation.
            ObjectPool.Spawn(evadeEffectPrefab, transform.position + evadeEffectOffset);
        }
    }

    IEnumerator SlowDownTime() {
        Time.timeScale = evadeSlowDownTimeScale;
        yield return new WaitForSeconds(evadeSlowDownTimeDuration);
        Singleton<GameManager>.instance.ResetTimeScale();
    }

    public void EnablePerfectEvade() {
        ignoreDamageCollision = true;
    }

    public void CancelPerfectEvade() {
        isEvading = false;
        evadeOnCooldown = true;
        // This must always run when the evade ends. Otherwise ignoreDamageCollision stays on and
        // the enemy cannot be damaged.
        ignoreDamageCollision = false; // NOTE: DANGEROUS!!! IF ANGLE HEAL F-ESS UP, TRY TO CANCEL HEAL SOONER!!! EVEN IF THEY STILL INSIDE TRIGGER
        CancelForce();
    }

    protected override void OnTriggerEnter(Collider otherCollider) {
        base.OnTriggerEnter(otherCollider);

        // Dodges never chain: a new one needs the previous evade finished and its cooldown
        // elapsed.
        if (isEvading || evadeOnCooldown) { return; }
        // Is Projectile?
        Projectile projectile = otherCollider.GetComponent<Projectile>();
        if (projectile == null) {
            return;
        }

        // Evade Ranged Attack - Perfact Evade
        bool successfulEvade = EvadeRangedAttack(projectile);
        if (successfulEvade) {
            // Evade Direction
            SetCurrentTarget(projectile.ownerEntity);
            stateMachine.changeState<EnemyCodeMercenaryState_Evade>();
        }
    }

    // Note: Limit to direction that is left and right, with some angle objects should not be returned,but wait till to fix the level first
    private Vector3 GetEvadeDirection() {
        // Check Right
        Vector3 evadeDirection = -transform.forward;
        // The probe distance scales with force: evadeForce 20 probes about 1.54 units to the side,
        // lifted by groundCheckRadius.
        Vector3 rightEvadePosition = groundCheckOrigin.position + (transform.right * evadeForce / 13) + (transform.up * groundCheckRadius);
        bool foundGround = GroundCheck(rightEvadePosition);
        if (foundGround) {
            evadeRight = true;
            evadeDirection = transform.right;
            return evadeDirection; // Right is Fine
        }
        // Check Left
        Vector3 leftEvadePosition = groundCheckOrigin.position + (-transform.right * evadeForce/13) + (transform.up * groundCheckRadius);
        foundGround = GroundCheck(leftEvadePosition);
        if (foundGround) {
            evadeRight = false;
            evadeDirection = -transform.right;
            return evadeDirection; // Left is Fine
        }

        // Default case, evade backwards anyway
        return evadeDirection;
    }

    private bool EvadeRangedAttack(Projectile incomingProjectile) {
        bool successfulEvade = true;
        // 0. Owner is not self
        if (incomingProjectile.ownerEntity == this) {
            successfulEvade = false;
        }

        // 1. Targeted Projectile is still visisble
        if (!IsTargetInLineOfSight(incomingProjectile.transform)) {
            successfulEvade = false;
        }

        return successfulEvade;
    }

    private void EvadeMeleeAttack() {
        if (isEvading || evadeOnCooldown) { return; }
        if (currentTarget == null) { return; }
        if (!IsTargetInLineOfSight(currentTarget.transform)) { return; }
        if (!IsTargetFacingSelf(currentTarget.transform)) { return; }

        PlayerEntity player = currentTarget as PlayerEntity;
        if (player == null) { return; }
        bool isAttacking = player.playerCharacterController.isAttacking;
        if (isAttacking) {
            stateMachine.changeState<EnemyCodeMercenaryState_Evade>();
        }
    }

    private bool IsTargetFacingSelf(Transform target) {
        Vector3 directionSelf = transform.position - target.transform.position;
        // A target counts as facing this enemy when its forward is within maxTargetFacingSelfAngle
        // (60 by default) of the line to this enemy.
        float angle = Vector3.Angle(target.transform.forward, directionSelf);
        if (angle < maxTargetFacingSelfAngle) {
            return true;
        }
        return false;
    }

    // Tired
    public void TriggerTiredness(bool active) {
        animationController.TriggerTiredness(active);
        // Passing false only resets the animation. The state machine is left unchanged.
        if (active) {
            stateMachine.changeState<EnemyCodeMercenaryState_Tired>();
        }
    }
}
