/*
 * Every damage overload funnels into the eight-argument ApplyDamage, which applies defense, may
 * block the hit, lowers hp, and then either kills the entity or puts it in the hurt state and
 * applies any knockback force. The hurt state is a timed coroutine ending in EndProcessingHurt,
 * which subclasses extend; a new hurt restarts the timer and CancelHurt ends it early. Kill runs
 * at most once per life, guarded by isDestroyed, raises the death hooks and events, and then
 * deactivates the object or hands it to ObjectPool.Recycle; ResetStats brings it back. Movement
 * members act on an optional Rigidbody and are virtual so subclasses can route them elsewhere.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of every hittable thing: hp, defense and multipliers, the hurt state, death and the
/// components shared by players, enemies, projectiles and props.
/// </summary>
public class Entity : MonoBehaviour
{
    public EntityTag entityTag;

    [SerializeField]
    private int _hp;
    public int hpMax = 10;
    public bool infiniteHp;
    public bool destroyable = true;
    public bool oneHitDeath;

    public int defense;
    public float attackMultiplier = 1f;
    public float defenseMultiplier = 1f;

    public float hurtDuration = 0.5f;
    public bool shouldCancelActionByLightDamage = true;

    public bool invisible;
    public bool invulnerable;
    public LayerMask invulnerableObjectLayers;
    public bool ignoreDamageCollision;

    public float radius = 0.5f;

    public EntityDestructionMethod destructionMethod = EntityDestructionMethod.Destroy;
    public Transform destructionEffectPrefab;

    public Renderer mainRenderer;
    public Collider mainCollider;
    public ObjectFlasher objectFlasher;
    public StatusEffectController statusEffectController;

    public UnityEvent OnEntityDeath = new UnityEvent();

    public event Action<Entity, Entity> HurtEvent;
    public event Action<Entity, Entity> DeathEvent;
    public event Action<Entity, Entity> DamageBlockedEvent;
    public event Action<Entity, Entity> DamagePassedByEvent;
    public event Action<int> HPUpdatedEvent;
    public event Action<Entity> DisabledEvent;

    /// <summary>
    /// Optional; when absent, velocity reads as zero and the force and stop methods do nothing.
    /// </summary>
    protected Rigidbody _rigidbody;

    private bool _isHurt;
    private bool _isGrounded;
    private float _speedMultiplier = 1f;
    private Coroutine hurtCoroutine;

    /// <summary>
    /// Clamped to 0..hpMax; every change is reported through HPUpdatedEvent.
    /// </summary>
    public int hp
    {
        get { return _hp; }
        set
        {
            // With hpMax 10, setting -3 stores 0 and setting 15 stores 10. Setting the current
            // value again raises no event.
            int newHp = Mathf.Clamp(value, 0, hpMax);
            if (newHp == _hp)
            {
                return;
            }

            _hp = newHp;

            if (HPUpdatedEvent != null)
            {
                HPUpdatedEvent(_hp);
            }
        }
    }

    public virtual bool isHurt
    {
        get { return _isHurt; }
    }

    public bool isDestroyed { get; protected set; }

    /// <summary>
    /// True while an immobilizing status effect (stun, paralyze) is on the entity.
    /// </summary>
    public bool isImmobilize
    {
        get { return statusEffectController != null && statusEffectController.HasImmobilizingEffect(); }
    }

    public virtual bool isGrounded
    {
        get { return _isGrounded; }
        set { _isGrounded = value; }
    }

    public virtual float speedMultiplier
    {
        get { return _speedMultiplier; }
        set { _speedMultiplier = value; }
    }

    public virtual Vector3 velocity
    {
        // Without a rigidbody the setter silently ignores the value.
        get { return _rigidbody != null ? _rigidbody.velocity : Vector3.zero; }
        set
        {
            if (_rigidbody != null)
            {
                _rigidbody.velocity = value;
            }
        }
    }

    protected virtual void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();

        if (mainCollider == null)
        {
            mainCollider = GetComponent<Collider>();
        }

        if (objectFlasher == null)
        {
            objectFlasher = GetComponent<ObjectFlasher>();
        }

        if (statusEffectController == null)
        {
            statusEffectController = GetComponentInChildren<StatusEffectController>(true);
        }

        // An owner that is already set is kept.
        if (statusEffectController != null && statusEffectController.owner == null)
        {
            statusEffectController.owner = this;
        }

        // Starts at full health; subclasses may overwrite hp after this.
        hp = hpMax;
    }

    protected virtual void OnDisable()
    {
        // Deactivating the object stops its coroutines, so the handle is dropped and the flag
        // cleared here; EndProcessingHurt is not called, which is why callers that need it run
        // CancelHurt first.
        hurtCoroutine = null;
        _isHurt = false;

        if (DisabledEvent != null)
        {
            DisabledEvent(this);
        }
    }

    #region Damage
    public void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker)
    {
        // The shorter overloads default to not breaking defense, this entity's own hurtDuration,
        // light damage and no force.
        ApplyDamage(damage, hitPosition, attacker, false);
    }

    public void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense)
    {
        ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration);
    }

    public void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration)
    {
        ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration, EntityDamageType.Light, Vector3.zero, ForceMode.Force);
    }

    /// <summary>
    /// Unless breakDefense is set, defense is subtracted and the rest divided by defenseMultiplier
    /// (rounded), so a large multiplier blocks a hit entirely. A blocked hit raises
    /// DamageBlockedEvent and does not hurt. The attacker's multipliers are applied by the attacker.
    /// </summary>
    public virtual void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration, EntityDamageType damageType, Vector3 force, ForceMode forceMode)
    {
        if (isDestroyed)
        {
            return;
        }

        int finalDamage = damage;
        if (!breakDefense)
        {
            // A zero or negative multiplier is treated as 1 so the division stays defined.
            float divisor = defenseMultiplier > 0f ? defenseMultiplier : 1f;
            // Example: damage 10, defense 4 and multiplier 2 give 6 / 2 = 3. Damage 9 gives 2.5,
            // which RoundToInt turns into 2, since halves round to the even number.
            finalDamage = Mathf.RoundToInt((damage - defense) / divisor);
        }

        // A hit of no damage at all still hurts (and so takes its status ailments); one the defense stops does not.
        if (finalDamage < 0 || (finalDamage == 0 && damage > 0))
        {
            if (DamageBlockedEvent != null)
            {
                DamageBlockedEvent(this, attacker);
            }
            return;
        }

        // The hit takes exactly the current hp, so hp lands on 0 and Kill follows, unless
        // infiniteHp or a non-destroyable entity stops it.
        if (oneHitDeath)
        {
            finalDamage = hp;
        }

        if (!infiniteHp)
        {
            hp -= finalDamage;

            // Non-destroyable entities are floored at 1 hp, so they are hurt but never reach the
            // Kill branch.
            if (!destroyable && hp < 1)
            {
                hp = 1;
            }
        }

        // Runs for every hit that is not blocked, including hits on infiniteHp entities whose hp
        // does not change.
        if (statusEffectController != null)
        {
            statusEffectController.RemoveEffectsOnHurt();
        }

        if (hp <= 0)
        {
            Kill(attacker);
            return;
        }

        Hurt(attacker, hitPosition, ShouldCancelAction(damageType), hurtDuration);

        // Knockback is applied only to a survivor, after the hurt state has started.
        if (force != Vector3.zero)
        {
            AddForce(force, forceMode);
        }
    }

    /// <summary>
    /// Heavy hits always cancel the current action; light ones only when
    /// shouldCancelActionByLightDamage is set.
    /// </summary>
    public void Hurt(Entity attacker, Vector3 hitPosition, EntityDamageType damageType)
    {
        Hurt(attacker, hitPosition, ShouldCancelAction(damageType), hurtDuration);
    }

    private bool ShouldCancelAction(EntityDamageType damageType)
    {
        return damageType == EntityDamageType.Heavy || shouldCancelActionByLightDamage;
    }

    /// <summary>
    /// Enters the hurt state for hurtDuration seconds; a new hurt restarts the timer.
    /// </summary>
    public virtual void Hurt(Entity attacker, Vector3 hitPosition, bool shouldCancelAction, float hurtDuration)
    {
        if (isDestroyed)
        {
            return;
        }

        // Stopping the running timer first means the hurt lasts hurtDuration from the latest hit
        // rather than from the first.
        if (hurtCoroutine != null)
        {
            StopCoroutine(hurtCoroutine);
            hurtCoroutine = null;
        }

        _isHurt = true;

        if (objectFlasher != null)
        {
            objectFlasher.Flash();
        }

        OnHurt(attacker, shouldCancelAction);

        if (HurtEvent != null)
        {
            HurtEvent(this, attacker);
        }

        // A coroutine cannot run on an inactive object, so the hurt state is ended at once; events
        // and the flash have still fired.
        if (isActiveAndEnabled)
        {
            hurtCoroutine = StartCoroutine(ProcessingHurt(hurtDuration));
        }
        else
        {
            EndProcessingHurt();
        }
    }

    public virtual void OnHurt(Entity attacker, bool shouldCancelAction)
    {
    }

    public void CancelHurt()
    {
        if (hurtCoroutine != null)
        {
            StopCoroutine(hurtCoroutine);
            hurtCoroutine = null;
        }

        // Skipped when not hurt, so subclass EndProcessingHurt overrides do not run twice.
        if (_isHurt)
        {
            EndProcessingHurt();
        }
    }

    private IEnumerator ProcessingHurt(float duration)
    {
        yield return new WaitForSeconds(duration);

        hurtCoroutine = null;
        EndProcessingHurt();
    }

    protected virtual void EndProcessingHurt()
    {
        _isHurt = false;
    }

    public bool ShouldIgnoreDamageCollision(GameObject other)
    {
        if (ignoreDamageCollision)
        {
            return true;
        }

        // The layer test reads one bit of the mask: an object on layer 8 matches when bit 256 is
        // set. Without invulnerable set, only ignoreDamageCollision can make this true.
        return invulnerable && other != null && (invulnerableObjectLayers.value & (1 << other.layer)) != 0;
    }

    public virtual void OnDamagePassedBy(Entity attacker)
    {
        if (DamagePassedByEvent != null)
        {
            DamagePassedByEvent(this, attacker);
        }
    }
    #endregion

    #region Death
    public void Kill()
    {
        Kill(null, true);
    }

    /// <summary>
    /// Dies once: raises OnKilled, DeathEvent and OnEntityDeath, shows the destruction effect, then
    /// recycles (Destroy) or deactivates the object. Entities with infiniteHp or not destroyable
    /// do not die.
    /// </summary>
    public virtual void Kill(Entity attacker, bool showDestructionEffect = true)
    {
        // infiniteHp and non-destroyable entities survive even a direct Kill call.
        if (isDestroyed || infiniteHp || !destroyable)
        {
            return;
        }

        // Marking the entity destroyed first makes any Kill or ApplyDamage called from the
        // handlers below return at once. Setting hp to 0 raises HPUpdatedEvent when hp changes.
        isDestroyed = true;
        hp = 0;

        if (hurtCoroutine != null)
        {
            StopCoroutine(hurtCoroutine);
            hurtCoroutine = null;
        }
        _isHurt = false;

        // The subclass hook, DeathEvent, OnEntityDeath and the effect all run while the object is
        // still active; it is removed only at the end.
        OnKilled(attacker);

        if (DeathEvent != null)
        {
            DeathEvent(this, attacker);
        }

        if (OnEntityDeath != null)
        {
            OnEntityDeath.Invoke();
        }

        if (showDestructionEffect)
        {
            ShowDestructionEffect();
        }

        if (destructionMethod == EntityDestructionMethod.Deactivate)
        {
            gameObject.SetActive(false);
        }
        else
        {
            ObjectPool.Recycle(gameObject);
        }
    }

    protected virtual void OnKilled(Entity attacker)
    {
    }

    protected virtual Transform ShowDestructionEffect()
    {
        if (destructionEffectPrefab == null)
        {
            return null;
        }

        // The effect is spawned at the entity's current position.
        return ObjectPool.Spawn(destructionEffectPrefab, transform.position);
    }

    public virtual void OnEnterPit()
    {
        Kill();
    }

    /// <summary>
    /// Back to full health and alive, with no hurt state and no status effects.
    /// </summary>
    public virtual void ResetStats()
    {
        // The flag is cleared before hp is refilled. The object is not reactivated here; callers
        // do that themselves.
        isDestroyed = false;
        hp = hpMax;
        CancelHurt();

        if (statusEffectController != null)
        {
            statusEffectController.ClearAll();
        }
    }
    #endregion

    /// <summary>
    /// An entity without a main renderer counts as visible.
    /// </summary>
    public bool IsRendererVisible()
    {
        // An entity with a renderer counts as visible only while Unity reports that renderer as
        // visible to some camera.
        return mainRenderer == null || mainRenderer.isVisible;
    }

    #region Movement
    public virtual void StopVelocity()
    {
        if (_rigidbody != null)
        {
            _rigidbody.velocity = Vector3.zero;
            _rigidbody.angularVelocity = Vector3.zero;
        }
    }

    public virtual void AddForce(Vector3 force, ForceMode forceMode = ForceMode.Force)
    {
        if (_rigidbody != null)
        {
            _rigidbody.AddForce(force, forceMode);
        }
    }

    public virtual void CancelForce()
    {
        StopVelocity();
    }

    public virtual void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public virtual void SetRotation(Quaternion rotation)
    {
        transform.rotation = rotation;
    }
    #endregion

    #region Status effects
    internal void NotifyStatusEffectAdded(StatusEffect effect)
    {
        // Internal entry points that forward status changes to the protected hooks subclasses
        // override.
        OnStatusEffectAdded(effect);
    }

    internal void NotifyStatusEffectRemoved(StatusEffect effect)
    {
        OnStatusEffectRemoved(effect);
    }

    protected virtual void OnStatusEffectAdded(StatusEffect effect)
    {
    }

    protected virtual void OnStatusEffectRemoved(StatusEffect effect)
    {
    }
    #endregion
}
