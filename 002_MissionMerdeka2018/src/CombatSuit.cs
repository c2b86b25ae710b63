/*
 * Drives a melee suit weapon. Button presses start or chain attacks through the Lanbetec animator
 * and turn the owner to face the nearest target. Holding the button while grounded builds up one
 * or two charge levels with particle feedback. When a binder is set, the level stats chosen by the
 * weapon level scale each hitbox's damage and ailment duration. A pursuit toward a target turns
 * the owner illusionary only on an attack's first hit, and each hit damps the player's external
 * force and counts destroyed enemies. readyToCharge is set on button down and cleared by
 * CancelCharging, and it gates all charging done from OnActionButtonPressed.
 */
using DG.Tweening;
using UnityEngine;

public class CombatSuit : CombatWeapon
{
    public PlayerAnimatorController_Lanbetec animatorController;
    public CombatSuitLevelStats[] statsList;

    public ParticleSystem[] chargeEffects;
    public Transform[] chargeCompletedEffectPrefabs;
    public Vector3 chargeCompletedEffectOffset;
    public ParticleSystem branchAttackEffect;

    public ExplosionObject energyBlastPrefab;
    public Vector3 energyBlastPositionOffset;

    public Transform initialAttackIllusionaryEffectPrefab;
    public Vector3 initialAttackIllusionaryEffectOffset;

    public float forceDampMultiplierOnHit = 0.3f;
    public float hitBoxForceMultiplierIfBlocked = 0.5f;

    public float buttonHoldDownDurationToStartCharging = 0.2f;

    public float chargeDuration_level1 = 0.5f;
    public float chargeDuration_level2 = 2f;

    public float airAttackHeightOffset = 0.5f;

    /// <summary>
    /// Looked up from the owner in Initialize and may stay null, so each use is null-checked.
    /// </summary>
    private IllusionaryEntityController illusionaryEntityController;

    /// <summary>
    /// Time.time of the latest button press. Every charge threshold is measured from this moment,
    /// not from when charging started.
    /// </summary>
    private float buttonDownTime;
    /// <summary>
    /// Set on button down only when the owner is grounded and has no interaction. CancelCharging
    /// clears it, and after that holding the button no longer charges until the next press.
    /// </summary>
    private bool readyToCharge;

    /// <summary>
    /// True after StartAttack and false after ContinueNextHit; it decides whether a pursuit turns
    /// the owner illusionary.
    /// </summary>
    private bool isInitialAttack;

    private bool _isCharging;

    /// <summary>
    /// The setter mirrors the flag into the animator, and skips that step when no animator
    /// controller is set.
    /// </summary>
    private bool isCharging
    {
        get => _isCharging;
        set
        {
            _isCharging = value;

            if (animatorController != null)
            {
                animatorController.ToggleAttackCharging(_isCharging);
            }
        }
    }

    private int _chargeLevel;

    /// <summary>
    /// The setter pushes the level to the animator. It then plays the first chargeLevel charge
    /// effects (level 2 plays indices 0 and 1), or stops all of them at 0 or below. OnChargeLevelUp
    /// runs only when the level rises. Effects above the new level are left as they are.
    /// </summary>
    private int chargeLevel
    {
        get => _chargeLevel;
        set
        {
            int oldChargeLevel = _chargeLevel;

            _chargeLevel = value;

            animatorController.SetAttackChargeLevel(_chargeLevel);

            for (int i = 0; i < chargeEffects.Length; i++)
            {
                if (_chargeLevel <= 0)
                {
                    chargeEffects[i].Stop();
                }
                else if (i < _chargeLevel)
                {
                    chargeEffects[i].Play();
                }
            }

            if (_chargeLevel > oldChargeLevel)
            {
                OnChargeLevelUp();
            }
        }
    }

    /// <summary>
    /// Picks up the Lanbetec animator only when the owner is a PlayerEntity. If that entity's
    /// animator is another type, the as-cast sets animatorController to null. If the owner is not a
    /// PlayerEntity, animatorController keeps its current value.
    /// </summary>
    public override void Initialize(GameObject ownerEntityObject)
    {
        base.Initialize(ownerEntityObject);

        if (ownerEntity != null && ownerEntity is PlayerEntity)
        {
            animatorController =
                ((PlayerEntity) ownerEntity).playerAnimatorController as PlayerAnimatorController_Lanbetec;
        }

        if (ownerEntityObject != null)
        {
            illusionaryEntityController = ownerEntityObject.GetComponent<IllusionaryEntityController>();
        }
    }

    /// <summary>
    /// Damage and ailment duration are multiplied in place, so the result depends on what the
    /// hitboxes hold when this runs. For example, damage 10 with multiplier 1.5 becomes 15.
    /// </summary>
    public override void SetHitboxBinder(EntityHitboxBinder entityHitboxBinder)
    {
        base.SetHitboxBinder(entityHitboxBinder);

        CombatSuitLevelStats currentLevelStats =
            LevelStatsUtility.GetCurrentStats<CombatSuitLevelStats>(statsList, level);

        for (int i = 0; i < hitboxBinder.hitBoxes.Length; i++)
        {
            HitBox hitBox = hitboxBinder.hitBoxes[i];

            hitBox.damage *= currentLevelStats.damageMultiplier;
            hitBox.statusAilmentDuration *= currentLevelStats.statusAilmentDurationMultiplier;

            hitBox.hitEffectPrefab = currentLevelStats.hitEffectPrefab;
            hitBox.blockEffectPrefab = currentLevelStats.blockEffectPrefab;
        }
    }

    public CombatSuitLevelStats GetCurrentLevelStats()
    {
        return LevelStatsUtility.GetCurrentStats<CombatSuitLevelStats>(statsList, level);
    }

    /// <summary>
    /// Marks the coming hit as the first of a combo before asking the animator to start it.
    /// </summary>
    public override void StartAttack()
    {
        isInitialAttack = true;

        animatorController.StartAttack();
    }

    public override void ContinueNextHit()
    {
        isInitialAttack = false;

        animatorController.ContinueNextHit();
    }

    public override void CancelNextHit()
    {
    }

    /// <summary>
    /// Chains into the next hit if the animator is mid-attack, otherwise starts a new attack. With
    /// a target in range, it locks player rotation and turns the owner to face the target at once
    /// (lerp factor 1). It then tells the animator whether the target is airborne, and arms
    /// charging only when grounded with no interaction available.
    /// </summary>
    public override void OnActionButtonDown()
    {
        buttonDownTime = Time.time;

        bool shouldLockOnTarget = true;

        if (animatorController.isAttacking)
        {
            ContinueNextHit();
        }
        else
        {
            StartAttack();
        }

        if (nearestTarget != null && shouldLockOnTarget)
        {
            animatorController.TogglePlayerRotationLock(true);

            LockOnTarget(nearestTarget, 1f);
        }

        animatorController.SetIsAttackTargetInAir(IsNearestAttackTargetInAir());

        readyToCharge = true;

        if (!playerCharacterController.isGrounded)
        {
            readyToCharge = false;
        }
        else if (playerCharacterController.playerActionController.HasInteraction())
        {
            readyToCharge = false;
        }
    }

    /// <summary>
    /// A target counts as airborne when its Entity is higher than the owner by more than
    /// airAttackHeightOffset. With the owner at y 0 and offset 0.5, a target at y 0.6 is airborne
    /// and one at 0.5 is not. A target without an Entity is never airborne.
    /// </summary>
    public bool IsNearestAttackTargetInAir()
    {
        bool isTargetInAir = false;

        if (nearestTarget != null)
        {
            Entity targetEntity = nearestTarget.GetComponent<Entity>();

            if (targetEntity != null)
            {
                if (targetEntity.transform.position.y >
                    ownerEntity.transform.position.y + airAttackHeightOffset)
                {
                    isTargetInAir = true;
                }
            }
        }

        return isTargetInAir;
    }

    /// <summary>
    /// Runs on each frame the button is held; all charge progression happens here.
    /// </summary>
    public override void OnActionButtonPressed()
    {
        UpdateCharging();
    }

    /// <summary>
    /// Releasing the button always drops any charge and restores movement.
    /// </summary>
    public override void OnActionButtonUp()
    {
        CancelCharging();
    }

    /// <summary>
    /// The base resets time scale and pursuit first. The second CancelPursueTarget call then
    /// returns at once, because the pursuit flag is already cleared.
    /// </summary>
    public override void Cancel()
    {
        base.Cancel();

        CancelCharging();

        CancelPursueTarget();
    }

    /// <summary>
    /// Spawns the blast from the pool at the weapon and gives it this owner. The offset is rotated
    /// by the weapon's rotation, so it is in the weapon's local frame.
    /// </summary>
    public void UnleashEnergyBlast()
    {
        ExplosionObject explosionObject = ObjectPool.Spawn(energyBlastPrefab, transform.position, Quaternion.identity);
        explosionObject.ownerEntity = ownerEntity;

        explosionObject.transform.position += transform.rotation * energyBlastPositionOffset;
    }

    /// <summary>
    /// Turning on activates the effect's GameObject before playing it. Turning off only stops
    /// emission and leaves the object active. Nothing happens when no effect is assigned.
    /// </summary>
    public void ToggleBranchAttackEffect(bool active)
    {
        if (branchAttackEffect == null)
        {
            return;
        }

        if (active)
        {
            branchAttackEffect.gameObject.SetActive(true);
            branchAttackEffect.Play();
        }
        else
        {
            branchAttackEffect.Stop();
        }
    }

    #region CHARGING

    /// <summary>
    /// Nothing happens until the press is armed, and any charge is dropped as soon as the animator
    /// reports it cannot charge. With the defaults, measured from buttonDownTime, charging starts
    /// after 0.2 s held and level 1 arrives after 0.5 s. Level 2 arrives after 2 s, and only when
    /// the current stats allow a maxChargeAttackLevel above 1.
    /// </summary>
    private void UpdateCharging()
    {
        if (!readyToCharge)
        {
            return;
        }

        if (!animatorController.canCharge)
        {
            if (isCharging)
            {
                CancelCharging();
            }

            return;
        }

        if (!isCharging)
        {
            if (Time.time - buttonDownTime > buttonHoldDownDurationToStartCharging)
            {
                StartCharging();
            }
        }
        else
        {
            // Stats are looked up again on each frame of charging, using the current weapon level.
            CombatSuitLevelStats currentLevelStats =
                LevelStatsUtility.GetCurrentStats<CombatSuitLevelStats>(statsList, level);

            if (chargeLevel == 0)
            {
                if (Time.time - buttonDownTime > chargeDuration_level1)
                {
                    chargeLevel = 1;
                }
            }
            else if (currentLevelStats.maxChargeAttackLevel > 1)
            {
                if (chargeLevel == 1)
                {
                    if (Time.time - buttonDownTime > chargeDuration_level2)
                    {
                        chargeLevel = 2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resetting chargeLevel to 0 stops every charge effect through the setter and never triggers a
    /// level-up. Movement stays locked until CancelCharging.
    /// </summary>
    public void StartCharging()
    {
        isCharging = true;
        chargeLevel = 0;

        playerCharacterController.canMove = false;
    }

    /// <summary>
    /// Disarms further charging for this press and stops every charge effect directly. chargeLevel
    /// itself is not reset here; StartCharging resets it.
    /// </summary>
    public void CancelCharging()
    {
        readyToCharge = false;

        isCharging = false;

        for (int i = 0; i < chargeEffects.Length; i++)
        {
            chargeEffects[i].Stop();
        }

        playerCharacterController.canMove = true;
    }

    /// <summary>
    /// Spawns the completion effect for the level just reached, from
    /// chargeCompletedEffectPrefabs[level - 1]. Levels outside 1 to the array length, and null
    /// entries, spawn nothing. The offset is rotated by the weapon's rotation.
    /// </summary>
    private void OnChargeLevelUp()
    {
        if (chargeLevel < 1 || chargeLevel > chargeCompletedEffectPrefabs.Length)
        {
            return;
        }

        Transform chargeCompletedEffectPrefab = chargeCompletedEffectPrefabs[chargeLevel - 1];

        if (chargeCompletedEffectPrefab != null)
        {
            Transform model = ObjectPool.Spawn(chargeCompletedEffectPrefab, transform.position,
                Quaternion.identity);

            model.position += transform.rotation * chargeCompletedEffectOffset;
        }
    }

    #endregion

    /// <summary>
    /// Halts the target's velocity before the hit is processed.
    /// </summary>
    protected override void OnPreHitBoxHitTarget(HitBox hitbox, Entity target)
    {
        base.OnPreHitBoxHitTarget(hitbox, target);

        if (target != null)
        {
            target.StopVelocity();
        }
    }

    /// <summary>
    /// After the base handles any hit pause, the player's external force is scaled; with the
    /// default 0.3, a force of 10 becomes 3. A target destroyed by this hit raises the suit's kill
    /// statistic and broadcasts DestroyEnemyWithCombatSuit.
    /// </summary>
    protected override void OnPostHitBoxHitTarget(HitBox hitbox, Entity target)
    {
        base.OnPostHitBoxHitTarget(hitbox, target);

        playerCharacterController.externalForce *= forceDampMultiplierOnHit;

        if (target.isDestroyed)
        {
            GameDataManager.gameData.gameStatistics.destroyedEnemyCount_CombatSuit++;

            Messenger.Broadcast("DestroyEnemyWithCombatSuit");
        }
    }

    /// <summary>
    /// Only the first hit of an attack turns the owner illusionary; chained hits pursue normally.
    /// </summary>
    protected override void OnPursueTargetStarted()
    {
        base.OnPursueTargetStarted();

        if (isInitialAttack)
        {
            if (illusionaryEntityController != null)
            {
                illusionaryEntityController.TurnIllusionary();
            }
        }
    }

    /// <summary>
    /// Every pursuit end, whether completed or cancelled, ends the illusionary state.
    /// </summary>
    protected override void OnPursueTargetEnded()
    {
        base.OnPursueTargetEnded();

        if (illusionaryEntityController != null)
        {
            illusionaryEntityController.CancelIllusionary();
        }
    }
}
