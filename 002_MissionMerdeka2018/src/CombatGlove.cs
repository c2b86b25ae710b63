using UnityEngine;

public class CombatGlove : CombatWeapon
{
    public PlayerAnimatorController_Bakar animatorController;
    public CombatGloveLevelStats[] statsList;
    public Transform powerSmashBlastEffectPrefab;

    // How much do we increase the hitbox hitforce if it's the last hit in the sequence?
    public float lastHitForceMultiplier = 3f;

    // How much do we decrease the hitbox hitforce if it's blocked by an enemy sheild?
    public float hitBoxForceMultiplierIfBlocked = 0.5f;

    public LayerMask explosionTargetLayers = -1;
    public float explosionRadius = 3f; // Radius of the explosion in meter
    public int explosionDamage = 3; // Explosion Damage of the explosion. 
    public float explosionForce = 500f; // Explosion Force of the explosion. 

    public override void Initialize(GameObject ownerEntityObject)
    {
        base.Initialize(ownerEntityObject);

        if (ownerEntity != null && ownerEntity is PlayerEntity)
        {
            // We assume that the animator controller is a PlayerAnimatorController_Bakar type.
            animatorController = ((PlayerEntity)ownerEntity).playerAnimatorController as PlayerAnimatorController_Bakar;
        }
    }

    public override void SetHitboxBinder(EntityHitboxBinder entityHitboxBinder)
    {
        base.SetHitboxBinder(entityHitboxBinder);

        CombatGloveLevelStats stats = LevelStatsUtility.GetCurrentStats<CombatGloveLevelStats>(statsList, level);

        // Cache stats:
        for (int i = 0; i < hitboxBinder.hitBoxes.Length; i++)
        {
            HitBox hitbox = hitboxBinder.hitBoxes[i];

            // Multiplies in place, so repeated binding compounds damage.
            hitbox.damage *= stats.damageMultiplier;

            hitbox.hitEffectPrefab = stats.hitEffectPrefab;
            hitbox.blockEffectPrefab = stats.blockEffectPrefab;
        }

        // Add hit force post processor to allow us to increase the hitbox hitforce during the last hit of the combo
        // and vary it in other situations.
        hitboxBinder.hitboxHitForcePostProcessor = PostProcessHitboxHitForce;
    }

    // This function provides us with an opportunity to customize the hitbox hitforce before the hitbox is off.
    // So that we may base the value on various circumstances.
    private Vector3 PostProcessHitboxHitForce(Vector3 hitForce, HitBox hitbox)
    {
        CombatGloveLevelStats stats = LevelStatsUtility.GetCurrentStats<CombatGloveLevelStats>(statsList, level);

        // Example: with maxHitCount 4 only the fourth hit gets lastHitForceMultiplier.
        bool isLastHit = animatorController.currentHitCount == stats.maxHitCount;
        if (isLastHit)
        {
            hitForce *= lastHitForceMultiplier;
        }

        return hitForce;
    }

    public override void StartAttack()
    {
        animatorController.StartAttack();
    }

    public override void ContinueNextHit()
    {
        animatorController.ContinueNextHit();
    }

    public override void CancelNextHit()
    {
    }

    public override void OnActionButtonDown()
    {
        CombatGloveLevelStats stats = LevelStatsUtility.GetCurrentStats<CombatGloveLevelStats>(statsList, level);
        int maxHitCount = stats.maxHitCount;

        if (animatorController.isAttacking)
        {
            if (animatorController.currentHitCount < maxHitCount)
            {
                ContinueNextHit();
            }
        }
        else if (playerCharacterController.isGrounded)
        {
            StartAttack();
            if (nearestTarget != null)
            {
                LockOnTarget(nearestTarget, 1f);
            }
        }

        if (animatorController.isAttacking && nearestTarget != null)
        {
            LockOnTarget(nearestTarget, targetLockOnRotationSpeed * GameTime.deltaTime);
        }
    }

    public override void OnActionButtonPressed()
    {
    }

    public override void OnActionButtonUp()
    {
    }

    /// <summary>
    /// Triggered by animationClip (PowerSmash.anim), meant to be processed in OnLandFinish normally.   
    /// </summary>
    public void UnleashPowerSmash()
    {
        // Centered on the weapon's own position, unlike CombatArmor which uses slamPoint.
        ObjectPool.Spawn(powerSmashBlastEffectPrefab, transform.position, Quaternion.identity);

        Collider[] hitColliders = Physics.OverlapSphere(transform.position, explosionRadius, explosionTargetLayers, QueryTriggerInteraction.Ignore);

        if (hitColliders != null && hitColliders.Length > 0)
        {
            for (int i = 0; i < hitColliders.Length; ++i)
            {
                Entity entity = hitColliders[i].GetComponent<Entity>();
                // Skips non-entities and the owner; multiple colliders on one entity each apply
                // damage.
                if (entity == null || entity == ownerEntity) continue;

                Vector3 vecToEntity = entity.transform.position - transform.position;
                // Ignoring height keeps the push horizontal; an entity straight above gets no
                // force.
                vecToEntity.y = 0f;

                entity.ApplyDamage(explosionDamage, entity.transform.position, ownerEntity);
                entity.AddForce(vecToEntity.normalized * explosionForce);
            }
        }
    }

    protected override void OnPostHitBoxHitTarget(HitBox hitbox, Entity target)
    {
        base.OnPostHitBoxHitTarget(hitbox, target);
       
        // Checked after the base hit processing, so only punches that destroy the target are
        // counted.
        if (target.isDestroyed)
        {
            GameDataManager.gameData.gameStatistics.destroyedEnemyCount_BakarPunch++;
            Messenger.Broadcast("DestroyEnemyWithBakarPunch");
        }
    }

}
