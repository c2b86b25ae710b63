/*
 * Runs a physics-driven enemy's perception and contact combat. Trigger enter and exit events fill
 * the lists of potential targets and nearby enemies, and Update re-runs DetectCurrentTarget at
 * most once per targetDetectionInterval to pick the closest valid target and the position to head
 * for. A newly detected target fires the C# and UnityEvent callbacks, and after a delay it passes
 * the target to nearby enemies that have none. Collisions with entities of another tag deal scaled
 * contact damage and push them away horizontally. Start must run first: it records the start pose
 * and subscribes to game state, visibility and sensor events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

/// <summary>
/// Generic enemy class with target detection, nearby enemy alerts, ground check and contact damage.
/// </summary>
public class GenericEnemy : Enemy
{
    /// <summary>
    /// Base damage per contact; it is scaled by attackMultiplier and rounded in finalContactDamage.
    /// </summary>
    public int contactDamage = 1;
    public float contactDamageForce = 50f;
    public bool updateWhenVisibleOnly;
    public bool contactDamageBreakDefense;
    public Transform contactDamageEffectPrefab;
    /// <summary>
    /// ~0 sets every bit, so by default the line-of-sight and obstacle raycasts test all layers.
    /// </summary>
    public LayerMask obstacleLayers = ~0;
    public LayerMask platformLayers = ~0;
    /// <summary>
    /// Keeps values saved in scenes and prefabs under the old field name "velocity" when loading
    /// into _velocity.
    /// </summary>
    [FormerlySerializedAs("velocity")] [SerializeField]
    protected Vector3 _velocity;
    /// <summary>
    /// Lowest allowed dot product between the forward direction and the unit direction to a target;
    /// 0 allows targets up to 90 degrees off forward, 0.5 up to 60 degrees.
    /// </summary>
    public float minVisionAngleDot;
    public Transform groundCheckOrigin;
    public float groundCheckRadius = 0.25f;
    public float groundCheckDistance = 1.5f;
    /// <summary>
    /// A ground hit nearer than this distance counts as grounded; a farther hit still sets
    /// hitGround.
    /// </summary>
    public float groundedDistance = 0.12f;
    public float rotateSpeed = 5f;
    public AlertIconController alertIcon;
    public CronDropper cronDropper;
    public VisibilityEventRelay mainRendererVisibilityRelay;
    public GameObject shadow;
    
    // Target detection.
    public Transform targetDetectionRangeTrigger;
    public bool shouldToggleAlertIconOnTargetDetected = true;
    /// <summary>
    /// Seconds between DetectCurrentTarget runs; 0.1 means about ten checks per second, whatever
    /// the frame rate.
    /// </summary>
    public float targetDetectionInterval = 0.1f;
    public bool ignorePotentialTargetIfCurrentTargetExisted;
    public bool canDetectInvisibleTarget;
    public bool applyDamageToInvisibleTargetOnContact = true;

    // Alert nearby enemies when one of them detected target.
    public bool shouldAlertNearbyEnemiesOnTargetDetected = true;
    public float nearbyEnemiesAlertDelay = 0.2f;
    /// <summary>
    /// After one alert is accepted, further alerts from other enemies are ignored for this many
    /// seconds.
    /// </summary>
    public float nearbyAlertIgnoreDuration = 0.5f;
    public bool shouldIgnoreAlertOnTargetDetected;

    [SerializeField]
    private UnityEvent onTargetDetected;

    // Sensors.
    public EntitySensor[] entitySensors;

    // Properties.
    public Entity currentTarget { get; protected set; }

    /// <summary>
    /// Kept after the target is lost, so movement code can keep heading to the last place the
    /// target was seen.
    /// </summary>
    public Vector3? lastTargetPosition { get; protected set; }

    public Vector3? currentTargetPosition { get; protected set; }

    public Vector3 startPosition { get; private set; }

    public Quaternion startRotation { get; private set; }

    public override Vector3 velocity
    {
        get => _velocity;
        set => _velocity = value;
    }

    /// <summary>
    /// Example: contactDamage 3 with attackMultiplier 0.8 gives 2.4, which rounds to 2.
    /// </summary>
    protected int finalContactDamage => Mathf.RoundToInt(contactDamage * attackMultiplier);

    public List<GenericEnemy> nearbyEnemies { get => _nearbyEnemies; set => _nearbyEnemies = value; }

    /// <summary>
    /// Filled by OnTriggerEnter and OnHurt. Entries are removed on trigger exit, when inactive or
    /// destroyed, or when they share this enemy's tag.
    /// </summary>
    protected List<Entity> potentialTargets = new List<Entity>();

    // States.
    protected bool hitGround;
    protected RaycastHit groundHit;
    /// <summary>
    /// Set again each Update; a sleeping rigidbody that is already grounded skips the sphere cast.
    /// </summary>
    protected bool shouldUpdateGroundedState;

    // Optimization
    protected bool shouldRunUpdateInThisFrame;
    
    // Events.
    public event Action<GenericEnemy> TargetDetectedEvent;

    private Quaternion lookRotation;
    private float lastTargetDetectionTime;
    private float lastNearbyAlertTime;
    private List<GenericEnemy> _nearbyEnemies = new List<GenericEnemy>();

    /// <summary>
    /// Saves the start pose, hooks game state and visibility events, applies the current
    /// visibility, sets the first grounded state and wires the sensors.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        startPosition = transform.position;
        startRotation = transform.rotation;

        // Removed again in OnDestroy; without that, the game manager would keep calling this enemy
        // after it is destroyed.
        GameManager.instance.GameStateChangedEvent += OnGameStateChanged;

        if (mainRenderer != null && mainRendererVisibilityRelay == null)
        {
            // Falls back to a relay on the main renderer's own GameObject when none is assigned.
            mainRendererVisibilityRelay = mainRenderer.GetComponent<VisibilityEventRelay>();
        }

        if (mainRendererVisibilityRelay != null)
        {
            mainRendererVisibilityRelay.BecameVisibleEvent += OnVisible;
            mainRendererVisibilityRelay.BecameInvisibleEvent += OnInvisible;

            // Apply the initial visible state, since the relay events only fire on later visibility changes.
            if (mainRenderer.isVisible)
            {
                OnVisible(mainRendererVisibilityRelay);
            } else
            {
                OnInvisible(mainRendererVisibilityRelay);
            }
        }

        // Initial ground state.
        UpdateGroundedState();

        if (entitySensors != null)
        {
            for (int i = 0; i < entitySensors.Length; i++)
            {
                // Removing before adding keeps a sensor at one subscription even if Start's wiring
                // runs again on the same sensors.
                entitySensors[i].DetectedEvent -= OnSensorDetected;
                entitySensors[i].DetectedEvent += OnSensorDetected;
            }
        }
    }

    /// <summary>
    /// Shows the shadow and wakes the rigidbody, so a body that fell asleep while off screen
    /// simulates again.
    /// </summary>
    protected virtual void OnVisible(VisibilityEventRelay sender)
    {
        if (shadow != null)
        {
            shadow.SetActive(true);
        }

        if (_rigidbody != null)
        {
            _rigidbody.WakeUp();
        }
    }

    protected virtual void OnInvisible(VisibilityEventRelay sender)
    {
        if (shadow != null)
        {
            shadow.SetActive(false);
        }
    }

    protected virtual void OnDestroy()
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.GameStateChangedEvent -= OnGameStateChanged;
        }
    }

    /// <summary>
    /// Each early return skips both target detection and grounding: when the game is not Started,
    /// while hurt or immobilized, or while off screen if updateWhenVisibleOnly is set.
    /// </summary>
    protected virtual void Update()
    {
        shouldRunUpdateInThisFrame = false;

        if (GameManager.instance.gameState != GameState.Started)
        {
            return;
        }

        if (isHurt)
        {
            return;
        }

        if (isImmobilize)
        {
            return;
        }

        if (mainRenderer != null && updateWhenVisibleOnly && !mainRenderer.isVisible)
        {
            return;
        }

        shouldRunUpdateInThisFrame = true;

        // Target detection.
        if (Time.time - lastTargetDetectionTime > targetDetectionInterval)
        {
            DetectCurrentTarget();
        }

        // Ground state detection.
        shouldUpdateGroundedState = false;
        // With no rigidbody, or an awake one, grounding is checked every frame. A sleeping body
        // that is grounded cannot have moved, so its last result is kept.
        if (_rigidbody == null)
        {
            shouldUpdateGroundedState = true;
        }
        else if (_rigidbody.IsSleeping())
        {
            if (!isGrounded)
            {
                shouldUpdateGroundedState = true;
            }
        }
        else
        {
            shouldUpdateGroundedState = true;
        }

        if (shouldUpdateGroundedState)
        {
            UpdateGroundedState();
        }
    }

    /// <summary>
    /// Runs in five steps: drop an invalid current target, pick the nearest valid candidate, clear
    /// the goal if nothing was ever seen, set the goal position, then raise detection if the target
    /// changed.
    /// </summary>
    protected virtual void DetectCurrentTarget()
    {
        lastTargetDetectionTime = Time.time;

        // Step 1: Drop the old current target if it is no longer valid.
        Entity oldTarget = currentTarget;
        if (currentTarget != null)
        {
            if (!currentTarget.gameObject.activeInHierarchy)
            {
                currentTarget = null;
            }
            else if (!canDetectInvisibleTarget && currentTarget.invisible)
            {
                currentTarget = null;
            }
            else if (currentTarget.entityTag == entityTag)
            {
                // A same-tag target is also taken off the candidate list, so the loop below cannot
                // pick it again.
                potentialTargets.Remove(currentTarget);
                currentTarget = null;
            }
        }

        // Step 2: If there is no existing target, or it allow invalidate current target by new potential target, then find new target.
        if (currentTarget == null || !ignorePotentialTargetIfCurrentTargetExisted)
        {
            for (int i = 0; i < potentialTargets.Count; i++)
            {
                var target = potentialTargets[i];
                if (target == null || !target.gameObject.activeInHierarchy)
                {
                    // Remove if target is destroyed.
                    potentialTargets.RemoveAt(i);
                    // Steps back one index after RemoveAt, so the element that moved into slot i
                    // is not skipped.
                    i--;
                    continue;
                }

                var valid = true;

                if (target.invisible && !canDetectInvisibleTarget)
                {
                    valid = false;
                }
                else if (!IsTargetInLineOfSight(target.transform))
                {
                    valid = false;
                }
                else
                {
                    // A player in disguise is passed over even when visible and in line of sight.
                    var disguisedPlayerEntity = target as DisguisedPlayerEntity;
                    if (disguisedPlayerEntity != null)
                    {
                        if (disguisedPlayerEntity.IsDisguised())
                        {
                            valid = false;
                        }
                    }
                }

                if (valid)
                {
                    if (currentTarget == null)
                    {
                        currentTarget = target;
                    }
                    else
                    {
                        // Prioritize closer target only.
                        var currentTargetDist = (currentTarget.transform.position - transform.position).sqrMagnitude;
                        var targetDist = (target.transform.position - transform.position).sqrMagnitude;
                        if (targetDist < currentTargetDist)
                        {
                            currentTarget = target;
                        }
                    }
                }
            }
        }

        // Step 3: If Still no target, track last seen position of old target.
        if (currentTarget == null)
        {
            if (lastTargetPosition == null)
            {
                // Lost track on all potential target, stop moving to the last position.
                currentTargetPosition = null;
            }
        }

        // Step 4: Assign final current target position.
        if (currentTarget != null)
        {
            // Each successful detection refreshes both positions, so lastTargetPosition always
            // holds the latest sighting.
            currentTargetPosition = currentTarget.transform.position;
            lastTargetPosition = currentTargetPosition.Value;
        }
        else if (lastTargetPosition != null)
        {
            currentTargetPosition = lastTargetPosition.Value;
        }

        // Step 5: Handle state change.
        if (currentTarget != null && currentTarget != oldTarget)
        {
            // Fires only on a change of target, not on every detection tick; losing the target
            // does not call it.
            OnTargetDetected();
        }
    }

    /// <summary>
    /// Invoke this method to update last seen target position if we have just lost track on target.
    /// </summary>
    public virtual void LostCurrentTarget()
    {
        // Saves the target's current spot as the last seen position before clearing it, so the
        // next DetectCurrentTarget keeps steering there.
        if (currentTarget != null)
        {
            currentTargetPosition = currentTarget.transform.position;
            lastTargetPosition = currentTargetPosition.Value;

            currentTarget = null;
        }
    }

    public virtual Vector3 GetForwardDirection()
    {
        return transform.forward;
    }

    public bool IsTargetInLineOfSight(Transform target)
    {
        return IsTargetInLineOfSight(target, GetForwardDirection());
    }

    /// <summary>
    /// Rejects targets outside the vision cone first, then casts a ray as long as the distance to
    /// the target; any non-trigger hit on obstacleLayers other than the target's own GameObject
    /// blocks the view.
    /// </summary>
    public bool IsTargetInLineOfSight(Transform target, Vector3 forward)
    {
        var targetDirection = target.position - transform.position;
        float dotResult = Vector3.Dot(forward, targetDirection.normalized);

        if (dotResult < minVisionAngleDot)
        {
            return false;
        }

        if (Physics.Raycast(transform.position, targetDirection, out var hit, targetDirection.magnitude, obstacleLayers, QueryTriggerInteraction.Ignore) &&
            hit.transform.gameObject != target.gameObject)
        {
            return false;
        }
        return true;
    }

    //
    // Check is target position is blocked by environment obstacle.
    //
    public bool IsBlockedByObstacle(Vector3 targetPosition)
    {
        return IsBlockedByObstacle(targetPosition, null);
    }

    //
    // Check is target position is blocked by environment obstacle.
    //
    public bool IsBlockedByObstacle(Vector3 targetPosition, Transform target)
    {
        var targetDirection = targetPosition - transform.position;
        // Hits on the given target or on this enemy's own GameObject are not counted; a null
        // target means only the self-hit is excluded.
        if (Physics.Raycast(transform.position, targetDirection, out var hit, targetDirection.magnitude, obstacleLayers, QueryTriggerInteraction.Ignore))
        {
            var obstacleObj = hit.transform.gameObject;
            var targetObj = target == null ? null : target.gameObject;

            if (obstacleObj != targetObj && obstacleObj != transform.gameObject)
            {
                return true;
            }
        }
        return false;
    }

    public virtual void LookAt(Vector3 targetPosition, bool freezeRotationY = true)
    {
        LookAt(targetPosition, transform, rotateSpeed, freezeRotationY);
    }

    public virtual void LookAt(Vector3 targetPosition, Transform rotator, bool freezeRotationY = true)
    {
        LookAt(targetPosition, rotator, rotateSpeed, freezeRotationY);
    }

    /// <summary>
    /// The direction is measured from this enemy's position, even when another rotator is turned.
    /// </summary>
    public virtual void LookAt(Vector3 targetPosition, Transform rotator, float rotateSpeed, bool freezeRotationY = true)
    {
        var direction = targetPosition - transform.position;
        if (freezeRotationY)
        {
            // Flattening the direction keeps the turn to yaw only; without it the enemy would
            // pitch toward targets above or below it.
            direction.y = 0f;
        }

        if (direction == Vector3.zero)
        {
            return;
        }

        // Eases toward the goal by a fraction of the remaining angle each frame; rotateSpeed 5 at
        // 0.02 s per frame gives t = 0.1, or a tenth of the gap. Quaternion.Lerp clamps t to 1.
        lookRotation = Quaternion.Lerp(rotator.rotation, Quaternion.LookRotation(direction, Vector3.up), rotateSpeed * Time.deltaTime);
        SetRotation(rotator, lookRotation);
    }

    /// <summary>
    /// Snaps straight to the facing instead of easing like LookAt; a zero direction leaves the
    /// rotation unchanged.
    /// </summary>
    public virtual void SetLookRotation(Vector3 targetPosition, Transform rotator, bool freezeRotationY = true)
    {
        var direction = targetPosition - transform.position;
        if (freezeRotationY)
        {
            direction.y = 0f;
        }

        if (direction == Vector3.zero)
        {
            return;
        }

        SetRotation(rotator, Quaternion.LookRotation(direction, Vector3.up));
    }

    public virtual void SetRotation(Transform rotator, Quaternion rotation)
    {
        // Routes this enemy's own transform through the inherited single-argument SetRotation;
        // other rotators are set directly.
        if (rotator == transform)
        {
            SetRotation(rotation);
        }
        else
        {
            rotator.rotation = rotation;
        }
    }

    protected virtual void UpdateMovement()
    {
        // Example: velocity (2, 0, 0) at 0.02 s per frame moves 0.04 units.
        var targetPosition = transform.position + velocity * Time.deltaTime;
        // Only a zero velocity is treated as standing still.
        if (velocity == Vector3.zero)
        {
            // Do not move to save CPU.
            return;
        }

        SetPosition(targetPosition);
    }

    protected virtual void UpdateGroundedState()
    {
        // Without a ground check origin the enemy is always treated as not grounded.
        if (groundCheckOrigin == null)
        {
            isGrounded = false;
            return;
        }

        // Lifting the sphere's centre by its radius puts the bottom of the sphere at the check
        // origin, so hit distances are measured from that point.
        var origin = groundCheckOrigin.position + transform.up * groundCheckRadius;
        isGrounded = GroundCheck(origin);
    }

    protected virtual bool GroundCheck(Vector3 origin)
    {
        var isGrounded = false;
        hitGround = false;

        // Travel distance is groundCheckDistance minus the radius: 1.5 - 0.25 = 1.25 with the
        // defaults. Floor 0.05 below the origin gives distance 0.05 < 0.12, so grounded; floor 0.5
        // below sets hitGround but not grounded.
        if (Physics.SphereCast(origin, groundCheckRadius, -transform.up, out groundHit, groundCheckDistance - groundCheckRadius, platformLayers, QueryTriggerInteraction.Ignore))
        {
            hitGround = true;

            if (groundHit.distance < groundedDistance)
            {
                isGrounded = true;
            }
            else
            {
                isGrounded = false;
            }
        }
        else
        {
            isGrounded = false;
        }
        return isGrounded;
    }

    public void ToggleAlertIcon(bool active)
    {
        if (alertIcon != null)
        {
            alertIcon.ToggleActive(active);
        }
    }

    /// <summary>
    /// The target must not be null, because its transform is read at once. Detection fires even if
    /// this target is already the current one.
    /// </summary>
    public void SetCurrentTarget(Entity target)
    {
        currentTarget = target;
        currentTargetPosition = currentTarget.transform.position;
        lastTargetPosition = currentTargetPosition.Value;

        OnTargetDetected();
    }

    public void SetTargetDetectionRange(float radius)
    {
        if (targetDetectionRangeTrigger == null)
        {
            return;
        }

        // Example: radius 3 gives a uniform local scale of (6, 6, 6).
        var newScale = Vector3.one * radius * 2;
        targetDetectionRangeTrigger.localScale = newScale;
    }

    // For spawned enemy, disable and enable gameObject to trigger TargetRangeDetection.OnTriggerEnter.
    public void TriggerTargetDetection()
    {
        if (targetDetectionRangeTrigger == null)
        {
            return;
        }

        // Both calls run in the same frame, so the trigger object is reactivated straight away.
        targetDetectionRangeTrigger.gameObject.SetActive(false);
        targetDetectionRangeTrigger.gameObject.SetActive(true);
    }

    /// <summary>
    /// Wakes the rigidbody even while immobilized. The icon, the events and the nearby alert run
    /// only when the enemy can move.
    /// </summary>
    protected virtual void OnTargetDetected()
    {
        if (isDestroyed || !isActiveAndEnabled)
        {
            // Ignore after destroyed or when object pool despawn this object (set enabled to false).
            return;
        }

        if (_rigidbody != null)
        {
            _rigidbody.WakeUp();
        }

        if (!isImmobilize)
        {
            if (shouldToggleAlertIconOnTargetDetected)
            {
                ToggleAlertIcon(true);
            }

            if (TargetDetectedEvent != null) TargetDetectedEvent(this);
            if (onTargetDetected != null) onTargetDetected.Invoke();

            if (shouldAlertNearbyEnemiesOnTargetDetected)
            {
                // The coroutine runs on this enemy, so deactivating its GameObject before the
                // delay ends stops the alert.
                StartCoroutine(DelayAlertNearbyEnemies(nearbyEnemiesAlertDelay));
            }
        }
    }

    protected IEnumerator DelayAlertNearbyEnemies(float delay)
    {
        // WFS: Nearby enemies can slower to detect the target, so lower the chances for multiple nearby enemies found target at once.
        yield return new WaitForSeconds(delay);

        // Conditions are checked again after the wait, since the enemy may have died or lost its
        // target in the meantime.
        if (isDestroyed)
        {
            yield break;
        }

        if (currentTarget == null)
        {
            yield break;
        }

        for (int i = 0; i < nearbyEnemies.Count; i++)
        {
            var nearbyEnemy = nearbyEnemies[i];

            if (nearbyEnemy == null || nearbyEnemy.isDestroyed || !nearbyEnemy.gameObject.activeInHierarchy)
            {
                continue;
            }

            // Enemies that already have a target, or that opt out of alerts, are skipped.
            if (nearbyEnemy.currentTarget != null || nearbyEnemy.shouldIgnoreAlertOnTargetDetected)
            {
                // Skip if it already had target or nearby enemies alert is disabled.
                continue;
            }

            nearbyEnemy.OnNearbyEnemyDetectedTarget(this);
        }
    }

    /// <summary>
    /// Takes the sender's target only when this enemy has none and the last accepted alert is at
    /// least nearbyAlertIgnoreDuration old.
    /// </summary>
    protected virtual void OnNearbyEnemyDetectedTarget(GenericEnemy sender)
    {
        if (currentTarget != null)
        {
            return;
        }

        if (sender.currentTarget == null)
        {
            return;
        }

        if (Time.time - lastNearbyAlertTime < nearbyAlertIgnoreDuration)
        {
            // Ignore alert from other enemy.
            return;
        }

        // Set last seen target as our current target.
        lastNearbyAlertTime = Time.time;
        SetCurrentTarget(sender.currentTarget);
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Only hits on entities with a different tag lead to damage; every collision wakes the
        // rigidbody.
        var entity = collision.collider.GetComponent<Entity>();
        if (entity != null && entity.entityTag != entityTag)
        {
            var contactPoint = transform.position;
            // The first contact point is used when there is one; otherwise this enemy's position
            // stands in.
            if (collision.contacts != null && collision.contacts.Length > 0)
            {
                contactPoint = collision.contacts[0].point;
            }

            OnCollidedWithEntity(entity, contactPoint);
        }

        // Wake up.
        if (_rigidbody != null)
        {
            _rigidbody.WakeUp();
        }
    }

    /// <summary>
    /// Does nothing while this enemy is hurt. A defender that ignores the hit is only told the
    /// damage passed by. Otherwise full damage is applied, and knockback and the hit effect follow
    /// only if the target ends up hurt.
    /// </summary>
    protected virtual void OnCollidedWithEntity(Entity entity, Vector3 contactPoint)
    {
        if (isHurt)
        {
            return;
        }

        if (!applyDamageToInvisibleTargetOnContact && entity.invisible)
        {
            return;
        }

        // Check for defense if they can ignore the collision.
        if (entity.ShouldIgnoreDamageCollision(this.gameObject))
        {
            entity.OnDamagePassedBy(this);
            return;
        }        

        entity.ApplyDamage(finalContactDamage, contactPoint, this, contactDamageBreakDefense);

        if (entity != null && entity.isHurt)
        {
            // Y is zeroed before normalizing, so the push is horizontal with magnitude
            // contactDamageForce whatever the height difference.
            var direction = entity.transform.position - transform.position;
            direction.y = 0;
            direction = direction.normalized * contactDamageForce;
            entity.AddForce(direction, ForceMode.Force);

            if (contactDamageEffectPrefab != null)
            {
                ObjectPool.Spawn(contactDamageEffectPrefab, contactPoint);
            }
        }
    }

    /// <summary>
    /// Entities whose main collider is a trigger are ignored. Other-tag, non-Untagged entities
    /// become candidates, and when both sides are Enemy the other enemy becomes a nearby enemy.
    /// </summary>
    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        var entity = otherCollider.GetComponent<Entity>();
        if (entity == null)
        {
            return;
        }

        if (entity == this)
        {
            return;
        }

        if (entity.mainCollider != null)
        {
            if (entity.mainCollider.isTrigger)
            {
                return;
            }
        }

        // Potential targets.
        if (entity.entityTag != entityTag && entity.entityTag != EntityTag.Untagged && !potentialTargets.Contains(entity))
        {
            potentialTargets.Add(entity);
        }

        // Alert nearby enemies.
        if (entityTag == EntityTag.Enemy && entity.entityTag == EntityTag.Enemy)
        {
            var enemy = entity as GenericEnemy;
            if (enemy != null && !nearbyEnemies.Contains(enemy))
            {
                nearbyEnemies.Add(enemy);
            }
        }
    }

    /// <summary>
    /// Matching is by the exiting collider's GameObject, so an entity leaves the lists only when
    /// the collider that left sits on the same GameObject as the entity.
    /// </summary>
    protected virtual void OnTriggerExit(Collider otherCollider)
    {
        // Remove from target detection list.
        if (currentTarget != null && currentTarget.gameObject == otherCollider.gameObject)
        {
            currentTarget = null;
        }

        if (potentialTargets.Count > 0)
        {
            for (int i = 0; i < potentialTargets.Count; i++)
            {
                var target = potentialTargets[i];
                if (target != null && target.gameObject == otherCollider.gameObject)
                {
                    potentialTargets.RemoveAt(i);
                    return;
                }
            }
        }

        // Check nearby enemies.
        if (nearbyEnemies.Count > 0)
        {
            for (int i = 0; i < nearbyEnemies.Count; i++)
            {
                var nearbyEnemy = nearbyEnemies[i];
                if (nearbyEnemy != null && nearbyEnemy.gameObject == otherCollider.gameObject)
                {
                    nearbyEnemies.RemoveAt(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Turns on any attacker with a different tag, adding it as a candidate, so being hit sets a
    /// target without the vision or line-of-sight checks.
    /// </summary>
    public override void OnHurt(Entity attacker, bool shouldCancelAction)
    {
        base.OnHurt(attacker, shouldCancelAction);

        if (attacker == null)
        {
            // Halt.
            return;
        }

        // If attacked, target that player.
        if (currentTarget != attacker && attacker.entityTag != entityTag)
        {
            if (!potentialTargets.Contains(attacker))
            {
                potentialTargets.Add(attacker);
            }

            currentTarget = attacker;
            OnTargetDetected();
        }
    }

    /// <summary>
    /// Runs the drop after the base death handling.
    /// </summary>
    protected override void OnKilled(Entity attacker)
    {
        base.OnKilled(attacker);

        if (cronDropper != null)
        {
            cronDropper.Drop();
        }
    }

    private void OnGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.Completed || gameState == GameState.GameOver)
        {
            OnGameCompletedOrGameOver();
        }
    }

    /// <summary>
    /// On game completion or game over the target is dropped, but its last seen position is kept.
    /// </summary>
    protected virtual void OnGameCompletedOrGameOver()
    {
        LostCurrentTarget();
    }

    protected override void OnStatusEffectAdded(StatusEffect effect)
    {
        base.OnStatusEffectAdded(effect);

        // An immobilizing effect clears the target, and Update then stops while immobilized.
        if (isImmobilize)
        {
            LostCurrentTarget();
        }
    }

    protected virtual void OnSensorDetected(EntitySenseTrigger senseTrigger)
    {

    }

    public virtual void ChangeStartPosition(Transform newPosition)
    {
        startPosition = newPosition.position;
    }
}
