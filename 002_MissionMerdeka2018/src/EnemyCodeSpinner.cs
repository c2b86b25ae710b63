/*
 * Enemy that spins all the time, slides toward its target position while tilting into its motion,
 * and now and then stops to switch on its projectile and laser weapons. Update runs only when not
 * hurt, not immobilized and in a started game; it steers, runs the weapon cycle when canFire is
 * set, then moves. While spinning it cannot be hooked and ignores damage unless it is immobilized
 * or the hit breaks defense. The iris gadget stops both the spin and the steering. Near-vertical
 * collision contacts push it away along the contact normal.
 */
using UnityEngine;

public class EnemyCodeSpinner : GenericEnemy
{
    public Transform selfSpinningTarget;
    public Transform tiltTarget;
    public Transform contactEffectPrefab;
    public bool canFire;
    public ProjectileWeapon[] weapons;
    public LaserWeapon[] laserWeapons;

    public float spinAccel = 10;
    public float maxSpinSpeed = 1000;
    public float tiltRange = 1;
    public float accel = 10f;
    public float maxSpeed = 100;
    public float drag = 10f;
    public float repulsionForce = 50f;
    public float weaponsActivationIntervalMin = 3f;
    public float weaponsActivationIntervalMax = 5f;
    public float weaponsActivationDuration = 5f;
    public float weaponsActivationDelay = 0.5f;

    protected bool isSpinning;
    protected float currentSpinSpeed;

    protected bool isWeaponsActivated;
    protected float lastWeaponsActivationTime;
    protected float nextWeaponsActivationInterval;
    protected float weaponsActivationCountdown;

    public override bool isHookable
    {
        get {
            // isSpinning is set true on every action update unless the iris gadget is active, and
            // the setter still stores to the base, so that value returns once spinning stops.
            if (isSpinning) {
                return false;
            }
            return base.isHookable;
        }
        set {
            base.isHookable = value;
        }
    }

    protected override void Start()
    {
        base.Start();
        SetNextWeaponsActivationInterval();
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
        UpdateAction();

        if (canFire) {
            UpdateWeaponsFiring();
        }

        UpdateMovement();
    }

    protected void UpdateAction()
    {
        bool isIrisGadgetActivated = (IrisGadget.instance != null && IrisGadget.instance.isActivated);

        // Update velocity
        bool needToUpdateMovement = isGrounded && currentTargetPosition.HasValue && !isIrisGadgetActivated && !isHurt && !isWeaponsActivated && weaponsActivationCountdown<=0;
        if (needToUpdateMovement) {
            Vector3 delta = currentTargetPosition.Value - transform.position;
            delta.y = 0;
            // Acceleration is per second toward the target, for example 10 * 0.02 adds 0.2 a
            // frame, and speed is then clamped to maxSpeed.
            velocity += delta.normalized * accel * GameTime.deltaTime;

            if (velocity.sqrMagnitude > maxSpeed * maxSpeed) {
                velocity = velocity.normalized * maxSpeed;
            }
        }
        else {
            // Drag removes the fraction drag * deltaTime of velocity, for example 10 * 0.02 = 20%
            // a frame; if that fraction exceeds 1 the subtraction would reverse the motion, so
            // velocity is zeroed instead.
            Vector3 deceleration = velocity * drag * GameTime.deltaTime;
            if (deceleration.sqrMagnitude > velocity.sqrMagnitude) {
                velocity = Vector3.zero;
            }
            else {
                velocity -= deceleration;
            }
        }

        // Update tilting
        Quaternion tilt = Quaternion.identity;
        // The 0.1 squared threshold is a speed of about 0.32, below which the body stands upright.
        if (velocity.sqrMagnitude > 0.1f) {
            Vector3 movementDirection = velocity;
            movementDirection.y = 0;
            // Tilt grows with horizontal speed over maxSpeed and is clamped at full speed. At half
            // speed with tiltRange 1, up becomes up + 0.5 * direction, about 26.6 degrees of lean.
            float tiltAngle = Mathf.Lerp(0, tiltRange, movementDirection.magnitude/maxSpeed);
            Vector3 targetUpVector = Vector3.up + movementDirection.normalized * tiltAngle;
            tilt = Quaternion.FromToRotation(Vector3.up, targetUpVector);
        }
        else {
            tilt = Quaternion.identity;
        }
        tiltTarget.rotation = tilt;

        // Rotate self spinning target
        isSpinning = true;
        if (isIrisGadgetActivated) {
            isSpinning = false;
        }

        float targetSpinSpeed = isSpinning ? maxSpinSpeed : 0f;
        // The spin speed eases toward its target, covering spinAccel * deltaTime of the gap each
        // frame, and is applied in degrees per second around world Y.
        currentSpinSpeed = Mathf.Lerp(currentSpinSpeed, targetSpinSpeed, spinAccel * GameTime.deltaTime);
        selfSpinningTarget.Rotate(new Vector3(0, currentSpinSpeed, 0) * GameTime.deltaTime, Space.World);
    }

    public override void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration, EntityDamageType damageType, Vector3 force, ForceMode forceMode)
    {
        // Immune to damage while spinning
        if (!isImmobilize && !breakDefense && isSpinning) {
            return;
        }

        base.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration, damageType, force, forceMode);
    }

    protected void SetNextWeaponsActivationInterval()
    {
        if (canFire) {
            // The interval is measured from the start of activation, so it includes the activation
            // time: a duration of 5 plus a random 3 to 5 gives 8 to 10 seconds between starts,
            // which is 3 to 5 seconds off plus the delay.
            nextWeaponsActivationInterval = weaponsActivationDuration + Random.Range(weaponsActivationIntervalMin, weaponsActivationIntervalMax);
        }
    }

    private void UpdateWeaponsFiring()
    {
        // Weapons activation
        if (currentTarget != null) {
            
            // A pending countdown runs out over weaponsActivationDelay and then switches the
            // weapons on.
            if (weaponsActivationCountdown > 0f) {
                weaponsActivationCountdown -= GameTime.deltaTime;
                if (weaponsActivationCountdown <= 0f) {
                    weaponsActivationCountdown = 0;
                    ToggleWeapons(true);
                }
            }
            else if (!isWeaponsActivated && Time.time - lastWeaponsActivationTime > nextWeaponsActivationInterval) {
                weaponsActivationCountdown = weaponsActivationDelay;
            }
        }
        else {
            // Losing the target cancels a pending countdown, but weapons already on keep running
            // until the duration check below.
            weaponsActivationCountdown = 0;
        }

        // Weapons switch off on their own after weaponsActivationDuration seconds.
        if (isWeaponsActivated && Time.time - lastWeaponsActivationTime > weaponsActivationDuration) {
            ToggleWeapons(false);
        }
    }

    public void ToggleWeapons(bool activate)
    {
        // Repeated calls with the same state return early, so callers such as OnHurt do not
        // restart the timers.
        if (isWeaponsActivated == activate) {
            return;
        }

        isWeaponsActivated = activate;

        // Weapons
        if (weapons != null) {
            for (int i = 0; i < weapons.Length; ++i) {
                weapons[i].gameObject.SetActive(isWeaponsActivated);
            }
        }

        // Laser Weapons
        if (laserWeapons != null) {
            for (int i = 0; i < laserWeapons.Length; ++i) {
                if (isWeaponsActivated) {
                    laserWeapons[i].Activate();
                }
                else {
                    laserWeapons[i].Deactivate();
                }
            }
        }

        // Calculate next weapons activation interval
        if (isWeaponsActivated) {
            // Switching on records the start time; switching off rolls a new interval. Either way
            // the countdown is cleared.
            lastWeaponsActivationTime = Time.time;
        }
        else {
            SetNextWeaponsActivationInterval();
        }
        weaponsActivationCountdown = 0;
    }

    protected override void OnTargetDetected()
    {
        base.OnTargetDetected();
        // Gaining a target rolls a new interval, still measured from the last activation start.
        SetNextWeaponsActivationInterval();
    }

    public override void OnHurt(Entity attacker, bool shouldCancelAction)
    {
        base.OnHurt(attacker, shouldCancelAction);

        // Being hurt switches the weapons off and rolls a new interval.
        if (canFire) {
            ToggleWeapons(false);
        }
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        if (collision.contacts.Length > 0) {
            Vector3 contactNormal = collision.contacts[0].normal;
            // Only contacts whose normal is almost horizontal count as wall hits; floor and
            // ceiling contacts are ignored.
            if (Mathf.Abs(contactNormal.y) < 0.01f) {
                contactNormal.y = 0;
                // The push is added straight to velocity, not scaled by time, and steering or drag
                // then works it off.
                velocity += contactNormal * repulsionForce;

                // Play contact effect
                if (contactEffectPrefab != null) {
                    ObjectPool.Spawn(contactEffectPrefab, collision.contacts[0].point);
                }
            }
        }
    }

    protected override void OnGameCompletedOrGameOver()
    {
        base.OnGameCompletedOrGameOver();
        if (canFire) {
            ToggleWeapons(false);
        }
    }
}
