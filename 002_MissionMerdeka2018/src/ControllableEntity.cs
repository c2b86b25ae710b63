/*
 * Adds an energy pool that refills over time and routes grounding, velocity, speed multiplier and
 * forces to the character controller when one is found, falling back to Entity's rigidbody-based
 * versions otherwise. Being hurt can cancel every action and start the hurt animation, and the
 * hurt state's end stops it. Because Awake switches the destruction method to Deactivate, death
 * leaves the object in the scene, inactive, after GameManager.GameOver has been called. Vanish
 * takes the entity out of play; the Respawn coroutine then places it at the last checkpoint or its
 * start pose, waits, and reactivates it with optional reset and respawn damage.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// An entity moved by an EntityCharacterController and acting through an EntityActionController:
/// adds energy, input ownership and the vanish/respawn cycle used by players.
/// </summary>
public class ControllableEntity : Entity
{
    public EntityCharacterController characterController;
    public EntityActionController actionController;
    public EntityAnimatorController animatorController;

    public VirtualPadType virtualPadType;
    public string controllerId;
    public Vector3 spawnPositionOffset;
    public Checkpoint lastCheckpoint;

    [SerializeField]
    private float _energy;
    public float energyMax = 100f;
    public float energyRefillRate = 10f;
    /// <summary>
    /// Scales every decrease of energy; 1 spends the full cost.
    /// </summary>
    public float energyCostMultiplier = 1f;

    private Vector3 startPosition;
    private Quaternion startRotation;

    /// <summary>
    /// Clamped to 0..energyMax. Decreases are scaled by energyCostMultiplier.
    /// </summary>
    public float energy
    {
        get { return _energy; }
        set
        {
            if (value < _energy)
            {
                // Only decreases are scaled: with energy 50, setting 30 and a multiplier of 0.5
                // gives 50 - 20 * 0.5 = 40, while increases pass through unchanged.
                value = _energy - (_energy - value) * energyCostMultiplier;
            }

            // The clamp runs after scaling, so a multiplier above 1 can still only drain down to
            // 0.
            _energy = Mathf.Clamp(value, 0f, energyMax);
        }
    }

    public override bool isGrounded
    {
        // The controller's grounding wins whenever a controller is present; Entity's own flag is
        // then never read or written.
        get { return characterController != null ? characterController.isGrounded : base.isGrounded; }
        set
        {
            if (characterController != null)
            {
                characterController.isGrounded = value;
            }
            else
            {
                base.isGrounded = value;
            }
        }
    }

    public override Vector3 velocity
    {
        get { return characterController != null ? characterController.velocity : base.velocity; }
        set
        {
            if (characterController != null)
            {
                characterController.velocity = value;
            }
            else
            {
                base.velocity = value;
            }
        }
    }

    public override float speedMultiplier
    {
        get { return characterController != null ? characterController.speedMultiplier : base.speedMultiplier; }
        set
        {
            if (characterController != null)
            {
                characterController.speedMultiplier = value;
            }
            else
            {
                base.speedMultiplier = value;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        if (characterController == null)
        {
            characterController = GetComponent<EntityCharacterController>();
        }

        if (actionController == null)
        {
            actionController = GetComponent<EntityActionController>();
        }

        if (animatorController == null)
        {
            animatorController = GetComponent<EntityAnimatorController>();
        }

        // A dead player stays in the scene, inactive, so it can be revived.
        destructionMethod = EntityDestructionMethod.Deactivate;
        // The backing field is written directly, so a full start does not go through the cost
        // scaling in the setter.
        _energy = energyMax;
    }

    protected virtual void Start()
    {
        // Captured in Start, after every Awake, and used by Respawn as the fallback pose when no
        // checkpoint has been reached.
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    protected virtual void Update()
    {
        if (!isDestroyed && _energy < energyMax)
        {
            // With a rate of 10 and a frame of 0.1 s, energy rises by 1 per frame, capped at
            // energyMax. A dead entity does not refill.
            _energy = Mathf.Min(energyMax, _energy + energyRefillRate * Time.deltaTime);
        }
    }

    public override void OnHurt(Entity attacker, bool shouldCancelAction)
    {
        base.OnHurt(attacker, shouldCancelAction);

        // Light or heavy damage decides this flag in Entity.ShouldCancelAction; a hit that does
        // not cancel leaves both the current action and the animation alone.
        if (shouldCancelAction)
        {
            if (actionController != null)
            {
                actionController.CancelAllAction();
            }

            if (animatorController != null && animatorController.animator != null)
            {
                animatorController.StartHurt();
            }
        }
    }

    protected override void EndProcessingHurt()
    {
        base.EndProcessingHurt();

        if (animatorController != null && animatorController.animator != null)
        {
            animatorController.EndHurt();
        }
    }

    protected override void OnKilled(Entity attacker)
    {
        base.OnKilled(attacker);

        // Runs inside Entity.Kill before the death events and before the object is deactivated.
        if (GameManager.instance != null)
        {
            GameManager.instance.GameOver();
        }
    }

    public override void ResetStats()
    {
        base.ResetStats();

        _energy = energyMax;
    }

    public void CopyStats(ControllableEntity other)
    {
        // hpMax is copied before hp so that the hp setter clamps against the new maximum rather
        // than the old one.
        hpMax = other.hpMax;
        hp = other.hp;
        energyMax = other.energyMax;
        // energyMax has just been copied from other, so this caps the copied energy at the shared
        // maximum.
        _energy = Mathf.Min(other.energy, energyMax);
    }

    public override void StopVelocity()
    {
        base.StopVelocity();

        if (characterController != null)
        {
            characterController.Stop();
        }
    }

    public override void AddForce(Vector3 force, ForceMode forceMode = ForceMode.Force)
    {
        if (characterController != null)
        {
            // The force mode is not passed to the character controller; only the force vector is.
            characterController.AddForce(force);
        }
        else
        {
            base.AddForce(force, forceMode);
        }
    }

    public override void CancelForce()
    {
        if (characterController != null)
        {
            characterController.CancelForce();
        }
        else
        {
            base.CancelForce();
        }
    }

    /// <summary>
    /// Takes the entity out of play (fallen into a pit, caught by a lethal laser) until Respawn.
    /// </summary>
    public void Vanish()
    {
        if (actionController != null)
        {
            actionController.CancelAllAction();
        }

        StopVelocity();
        // Ending the hurt state before deactivation lets EndProcessingHurt stop the hurt
        // animation; OnDisable alone would clear the flag without calling it.
        CancelHurt();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves to the last checkpoint (its spawn point when set) or the start position, waits
    /// activationDelay, then comes back through OnReadyToActivateWhenRespawning.
    /// </summary>
    public IEnumerator Respawn(float activationDelay, int respawnDamage, bool resetStats)
    {
        Vector3 position = startPosition;
        Quaternion rotation = startRotation;

        if (lastCheckpoint != null)
        {
            // A checkpoint without its own spawn point uses its transform.
            Transform point = lastCheckpoint.spawnPoint != null ? lastCheckpoint.spawnPoint : lastCheckpoint.transform;
            position = point.position;
            rotation = point.rotation;
        }

        transform.position = position;
        transform.rotation = rotation;

        // Scaled time, so a paused time scale holds the entity in place until time runs again.
        yield return new WaitForSeconds(activationDelay);

        OnReadyToActivateWhenRespawning(respawnDamage, resetStats);
    }

    /// <summary>
    /// Reactivates the entity, resets stats when asked, then takes the respawn damage (never
    /// below 1 hp).
    /// </summary>
    protected virtual void OnReadyToActivateWhenRespawning(int respawnDamage, bool resetStats)
    {
        gameObject.SetActive(true);

        if (resetStats)
        {
            // ResetStats restores full hp, which means the respawn damage below is then taken from
            // a full bar.
            ResetStats();
        }

        if (respawnDamage > 0 && !infiniteHp)
        {
            // Example: hp 3 and damage 5 give Max(1, -2) = 1, so the respawn itself can never
            // kill; hp 10 and damage 2 give 8.
            hp = Mathf.Max(1, hp - respawnDamage);
        }
    }
}
