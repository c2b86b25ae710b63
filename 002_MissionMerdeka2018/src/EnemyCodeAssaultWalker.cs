/*
 * An enemy walker that stays inert until activated, then on each frame of a started game advances
 * a state machine (Idle, Charge, FireMegaLaser, ShootBeam, LaunchMissile) and moves by its
 * velocity through a CharacterController at a fixed height. Its public action methods switch and
 * aim the laser, beams and missiles, and the thrusters, ground sparks and contact damage, for the
 * running state. Damage is zeroed unless a status effect immobilizes it. An immobilizing effect
 * stops it, zeroes defense, forces Idle and disables the controller until a paralyze effect is
 * removed. When killed it either explodes and hides after two seconds or goes inert in place.
 */
using UnityEngine;
using DG.Tweening;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using Prime31.StateKit;

public class EnemyCodeAssaultWalker : GenericEnemy {

    public bool isActivated {
        get {
            return _isActivated;
        }

        // Every activation-dependent part is switched here together: whether it can be hit, the
        // animation state, the target detection trigger, the status effect controller and the
        // hurtboxes. Setting the property rather than the field keeps them in step.
        set {
            _isActivated = value;
            canHit = _isActivated;
            animationController.ToggleActivactionState(_isActivated);
            targetDetectionRangeTrigger.gameObject.SetActive(_isActivated);
            statusEffectController.enabled = _isActivated;
            ToggleHurtBox(_isActivated);
        }
    }

    /// <summary>
    /// Built in InitializeStateMachine from Start, so it is null before then; the handlers below
    /// check it before forcing Idle.
    /// </summary>
    public SKStateMachine<EnemyCodeAssaultWalker> stateMachine { get; protected set; }

    public EnemyCodeAssaultWalkerAnimationController animationController;
    public HurtBox[] hurtboxes;
    public DamageTrigger contactDamageTrigger;
    public GameObject coreObjectsGroup;

    public GameObject destructionExplosion;
    public GameObject deactivationEffect;

    public LaserWeapon megaLaser;
    public ProjectileWeapon[] beamWeapons;
    public TrackingProjectileWeapon[] missileWeapons;

    public ParticleSystem[] thrusters;
    public ParticleSystem[] groundSparks;

    public AudioClip chargeSound;
    
    private CharacterController characterController;

    /// <summary>
    /// Defense as it was at Start. An immobilizing effect sets defense to 0, and removing a
    /// paralyze effect puts this value back.
    /// </summary>
    private int originalDefense;

    public bool activateOnStart = true;
    public float farAttackRange = 7f;
    public float nearAttackRange = 3f;
    public float shootBeamProbability = 0.4f;
    public float fireMegaLaserProbility = 0.3f;
    public float launchMissileProbility = 0.3f;
    public bool detonateOnDestroy = true; 

    public float laserAimAngleRange = 10.0f;
    public float laserAimSpeed = 10.0f;
    public float laserActivationDuration = 3.0f;

    public float beamAimAngleRange = 20.0f;
    public float beamAimSpeed = 5.0f;
    public float beamActivationDuration = 3.0f;

    public float missileActivationDuration = 3.0f;

    public float chargeDistanceMin = 3.0f;
    public float chargeAccel = 30.0f;
    public float chargeSpeedMax = 100.0f;
    public float chargeDuration = 3.0f;
    public float chargeRangeAngle = 20.0f;
    public float chargeBrakeDistance = 2.0f;
    public float chargeBrakeSpeed = 5.0f;
    public float chargeStopSpeed = 0.5f;
    public float chargeStopRange = 2.0f;

    public FloatRange idleDuratioRange = new FloatRange(0.5f, 1.0f);

    public float forwardSpeedWhileRotateInPlace = 5f;

    /// <summary>
    /// Scale of the push along a wall's horizontal normal that OnControllerColliderHit adds when
    /// the walker is moving into a wall.
    /// </summary>
    public float wallCollisionVelocityAlignment = 1f;

    public LayerMask contactDamageableTargetLayers = -1;
    /// <summary>
    /// Speed above which Update turns the contact damage trigger on; at or below it the trigger is
    /// off.
    /// </summary>
    public float minContactSpeedToApplyDamage = 1f;
    public float minAngleForWalkAnimation = 10f;
    
    private bool _isActivated;

    protected override void Start() {
        base.Start();
        
        InitializeStateMachine();

        characterController = GetComponent<CharacterController>();
        
        ToggleThrusters(false);
        ToggleGroundSparks(false);

        // Captured after base.Start and before any status effect has had a chance to zero defense.
        originalDefense = defense;

        // Goes through the property setter so every activation-dependent part starts in the
        // matching state.
        isActivated = activateOnStart;
    }

    protected override void Update() {      
        
        // Each guard returns before base.Update. As a result, neither the base logic nor the state
        // machine, movement or contact damage runs while the game is not started, or while the
        // walker is destroyed, hurt, immobilized or inactive.
        if (Singleton<GameManager>.instance.gameState != GameState.Started) {
            return;
        }

        if (isDestroyed) {
            return;
        }

        if (isHurt) {
            return;
        }

        if (isImmobilize) {
            return;
        }

        if (!isActivated) {
            return;
        }

        base.Update();

        UpdateStateMachine();        
        UpdateMovement();

        // Squared speeds are compared to avoid a square root. With minContactSpeedToApplyDamage 1,
        // a velocity of (0.8, 0, 0.8) has squared magnitude 1.28, which exceeds 1, so the trigger
        // is enabled.
        if (velocity.sqrMagnitude > Mathf.Pow(minContactSpeedToApplyDamage, 2f)) {
            ToggleContactDamageTrigger(true);
        } else {
            ToggleContactDamageTrigger(false);
        }
    }

    #region State Machine
    protected virtual void InitializeStateMachine() {
        // The machine starts in Idle. Every state it can change to is registered below, and
        // OnStateChanged is hooked to each change.
        stateMachine = new SKStateMachine<EnemyCodeAssaultWalker>(this, new EnemyCodeAssaultWalker_Idle());
        stateMachine.addState(new EnemyCodeAssaultWalker_Idle());
        stateMachine.addState(new EnemyCodeAssaultWalker_Charge());
        stateMachine.addState(new EnemyCodeAssaultWalker_FireMegaLaser());
        stateMachine.addState(new EnemyCodeAssaultWalker_ShootBeam());
        stateMachine.addState(new EnemyCodeAssaultWalker_LaunchMissile());
        stateMachine.onStateChanged += OnStateChanged;
    }

    protected virtual void UpdateStateMachine() {
        stateMachine.update(GameTime.deltaTime);
    }
    #endregion State Machine

    #region Movement
    protected override void UpdateMovement() {
        Vector3 nextPosition = transform.position + velocity * GameTime.deltaTime;
        // Steps shorter than 0.01 units (0.0001 squared) are skipped, so a stopped walker does not
        // call Move every frame.
        if ((transform.position - nextPosition).sqrMagnitude < 0.0001f) {
            return;
        }

        Vector3 originalPosition = transform.position;
        // Moving through the CharacterController applies collisions and raises
        // OnControllerColliderHit.
        characterController.Move(nextPosition - transform.position);

        Vector3 currentPosition = transform.position;

        // The controller may shift the walker vertically; restoring the old y keeps it at a fixed
        // height whatever it collides with.
        currentPosition.y = originalPosition.y;
        transform.position = currentPosition;
    }
    #endregion Movement

    #region Actions    
    public void ActivateMegaLaser() {
        megaLaser.Activate();
    }

    public void DeactivateMegaLaser() {
        megaLaser.Deactivate();
    }

    public void UpdateMegaLaserAiming(Transform target) {
        
        Vector3 direction = target.position - megaLaser.transform.position;
        // Projecting onto the plane normal to the walker's right axis removes the sideways part of
        // the direction, so the laser only pitches within the walker's forward-up plane.
        direction = Vector3.ProjectOnPlane(direction, transform.right);
        Quaternion lookRotation = Quaternion.LookRotation(direction);

        // Lerping by laserAimSpeed times deltaTime eases the laser toward the target each frame; a
        // factor of 1 or more snaps it straight there.
        megaLaser.transform.rotation = Quaternion.Lerp(megaLaser.transform.rotation, lookRotation, laserAimSpeed * GameTime.deltaTime);
    }

    public void ToggleCharacterController(bool enabled) {
        characterController.enabled = enabled;
    }

    public void ToggleBeamWeapons(bool active) {
        for (int i = 0; i < beamWeapons.Length; i++) {
            beamWeapons[i].gameObject.SetActive(active);
        }
    }

    public void UpdateBeamWeaponsAiming(Transform target) {
       
        // The horizontal angle between the walker's facing and the target decides whether the
        // beams track the target.
        Vector3 offset = target.position - transform.position;
        offset.y = 0;
        float angle = Vector3.Angle(transform.forward, offset);

        for (int i = 0; i < beamWeapons.Length; i++) {
            var beamWeapon = beamWeapons[i];
            Vector3 targetDirectionWorld;
            Quaternion targetRotation = Quaternion.identity;
            targetDirectionWorld = new Vector3();

            // Within beamAimAngleRange, each beam aims from its own firing point at the target;
            // outside it, the beams ease back to the walker's forward. With the default of 20, a
            // target 30 degrees to the side sends them forward.
            if (angle < beamAimAngleRange) {
                targetDirectionWorld = target.position - beamWeapon.firingPoint.position;
                targetRotation = Quaternion.LookRotation(targetDirectionWorld);
            } else {
                targetRotation = Quaternion.LookRotation(transform.forward);
            }

            beamWeapon.transform.rotation = Quaternion.Lerp(beamWeapon.transform.rotation, targetRotation, beamAimSpeed * GameTime.deltaTime);
        }        
    }

    public void ToggleMissileWeapons(bool active) {
        for (int i = 0; i < missileWeapons.Length; i++) {
            // The target is set before the weapon is enabled, so missiles have it when they start;
            // when disabling, the old target is left in place.
            if (active && currentTarget != null) {
                missileWeapons[i].target = currentTarget.transform;
            }
            missileWeapons[i].gameObject.SetActive(active);
        }
    }

    public void SetMissileWeaponsTarget(Transform target) {
        for (int i = 0; i < missileWeapons.Length; i++) {
            missileWeapons[i].target = target;
        }
    }

    public void ToggleContactDamageTrigger(bool active) {
        // This is called every frame from Update, so SetActive is only called when the state
        // actually changes.
        if (contactDamageTrigger.gameObject.activeSelf != active) {
            contactDamageTrigger.gameObject.SetActive(active);
        }
    }

    public void ToggleThrusters(bool active) {
        for (int i = 0; i < thrusters.Length; i++) {
            if (active) {
                // Play is skipped while the system is already playing, so repeated calls do not
                // restart the emission; ToggleGroundSparks does the same.
                if (!thrusters[i].isPlaying) { 
                    thrusters[i].Play();
                }
            } else {
                thrusters[i].Stop();
            }
        }
    }

    public void ToggleGroundSparks(bool active) {
        for (int i = 0; i < groundSparks.Length; i++) {
            if (active) {
                if (!groundSparks[i].isPlaying) {
                    groundSparks[i].Play();
                }
            } else {
                groundSparks[i].Stop();
            }
        }
    }

    public void ToggleHurtBox(bool active) {
        // Tolerates an unassigned array and empty slots.
        if (hurtboxes == null) {
            return;
        }

        for (int i = 0; i < hurtboxes.Length; i++) {
            if (hurtboxes[i] != null) {
                hurtboxes[i].gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// Editor context-menu action that fills hurtboxes with every HurtBox on this object and its
    /// children.
    /// </summary>
    [ContextMenu("Assign Hurtboxes")]    
    private void FindAndAssignHurtBoxes() {
        hurtboxes = gameObject.GetComponentsInChildren<HurtBox>();
    }
    #endregion Actions

    #region Event Listeners
    protected override void OnGameCompletedOrGameOver() {
        base.OnGameCompletedOrGameOver();
        // Forcing Idle ensures no attack state keeps running after the game ends.
        animationController.StopWalking();

        if (stateMachine != null) {
            stateMachine.changeState<EnemyCodeAssaultWalker_Idle>();
        }
    }

    private void OnControllerColliderHit(ControllerColliderHit hit) {
        // the hit.normal.y indicates if the character is climbing terrain
        if (Mathf.Abs(hit.normal.y) < 0.1f) {
            Vector3 hitNormal = hit.normal;
            hitNormal.y = 0.0f;

            if (velocity.sqrMagnitude > 0.0f) {
                // Hitting a wall cuts velocity to a tenth. If it still points into the wall
                // (negative dot), a push along the horizontal normal is added. With alignment 1, a
                // velocity of (10, 0, 0) against a wall with normal (-1, 0, 0) becomes (1, 0, 0)
                // and then (0, 0, 0).
                velocity *= 0.1f;

                Vector3 velocityNorm = velocity;
                velocityNorm.y = 0;
                float dot = Vector3.Dot(velocityNorm.normalized, hitNormal);
                if (dot < 0) {
                    velocity = velocity + hitNormal * wallCollisionVelocityAlignment;
                } 
            }
        }
    }

    public override void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration, EntityDamageType damageType, Vector3 force, ForceMode forceMode) {

        // While inactive, hits are ignored completely.
        if (!isActivated) {
            return;
        }

        // Damage is zeroed rather than the call being dropped, so the base class still handles the
        // hit, just with 0 damage.
        if (!isImmobilize) {            
            damage = 0;
        }
        
        base.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration, damageType, force, forceMode);
    }

    protected override void OnStatusEffectAdded(StatusEffect effect) {
        base.OnStatusEffectAdded(effect);

        // Any immobilizing effect halts the walker, removes its defense, ends the current attack
        // by forcing Idle and disables the controller; the shocked animation plays only for
        // paralyze.
        if (isImmobilize) {
            velocity = Vector3.zero;
            defense = 0;

            if (stateMachine != null) {
                stateMachine.changeState<EnemyCodeAssaultWalker_Idle>();
            }

            if (effect is StatusEffect_Paralyze) {
                animationController.EnterShockedState();
            }

            ToggleCharacterController(false);
            Hurt(null, transform.position, true, hurtDuration);
        }
    }

    protected override void OnStatusEffectRemoved(StatusEffect effect) {
        base.OnStatusEffectRemoved(effect);

        // Defense, animation and controller are restored only when a paralyze effect is removed.
        if (effect is StatusEffect_Paralyze) {
            defense = originalDefense;
            animationController.ExitShockedState();
            ToggleCharacterController(true);
        }
    }

    protected override void OnKilled(Entity attacker) {
        base.OnKilled(attacker);

        // detonateOnDestroy chooses between exploding then hiding, and staying in place
        // deactivated.
        if (detonateOnDestroy) {
            StartCoroutine(Detonate_OnDestroy());
        } else {
            Deactivate_OnDestroy();
        }        
    }

    private IEnumerator Detonate_OnDestroy() {

        if (stateMachine != null) {
            stateMachine.changeState<EnemyCodeAssaultWalker_Idle>();
        }

        ToggleCharacterController(false);
        ToggleContactDamageTrigger(false);

        velocity = Vector3.zero;

        objectFlasher.Flash();

        // Core objects are hidden as the explosion appears. After a two-second WaitForSeconds
        // (scaled time), the whole object is deactivated.
        coreObjectsGroup.SetActive(false);   
        destructionExplosion.SetActive(true);

        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }

    private void Deactivate_OnDestroy() {

        if (stateMachine != null) {
            stateMachine.changeState<EnemyCodeAssaultWalker_Idle>();
        }

        ToggleCharacterController(false);
        ToggleContactDamageTrigger(false);

        velocity = Vector3.zero;

        objectFlasher.Flash();                   

        if (deactivationEffect != null) { 
            deactivationEffect.SetActive(true);
        }
        animationController.EnterShockedState();
        // Clearing isActivated through the setter also turns off the hurtboxes, detection and
        // status effects; disabling the component stops Update.
        isActivated = false;        
        enabled = false;
    }

    /// <summary>
    /// Coroutine that tweens the walker with DOTween to position, kept at its current height, over
    /// duration, turning to face it each frame. The walk animation and sparks stop once within
    /// stopMovementAnimationDistance while the tween continues, and again when it ends. DOMove sets
    /// the transform directly, so this movement does not go through the CharacterController.
    /// </summary>
    public IEnumerator SimpleMoveTo(Vector3 position, float duration, float stopMovementAnimationDistance, float movementAnimationSpeedMultiplier = 1f) {

        animationController.StartWalking(movementAnimationSpeedMultiplier);
        ToggleGroundSparks(true);

        Vector3 targetPosition = position;
        targetPosition.y = transform.position.y;

        Tween tween = transform.DOMove(targetPosition, duration, false);

        while (tween.IsPlaying()) {

            LookAt(targetPosition, true);
            Vector3 directionToTarget = targetPosition - transform.position;
            directionToTarget.y = 0f;

            if (directionToTarget.sqrMagnitude < Mathf.Pow(stopMovementAnimationDistance, 2f)) {
                animationController.StopWalking();
                ToggleGroundSparks(false);
            }

            yield return null;
        }

        animationController.StopWalking();
        ToggleGroundSparks(false);
    }

    /// <summary>
    /// Coroutine that turns the walker about the vertical axis toward position over duration; it
    /// finishes when the rotation tween completes.
    /// </summary>
    public IEnumerator SimpleLookAt(Vector3 position, float duration) {
        Vector3 direction = position - transform.position;
        direction.y = 0;

        Quaternion lookRotation = Quaternion.LookRotation(direction);

        Tween tween = transform.DORotate(lookRotation.eulerAngles, duration);
        yield return tween.WaitForCompletion();
    }

    /// <summary>
    /// Called by the state machine on each state change; it is empty here and virtual so derived
    /// walkers can react.
    /// </summary>
    protected virtual void OnStateChanged() {
        
    }
    #endregion Event Listeners
}
