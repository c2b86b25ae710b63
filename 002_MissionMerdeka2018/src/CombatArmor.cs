using UnityEngine;

public class CombatArmor : CombatWeapon
{
    public PlayerAnimatorController_Mika animatorController;  
    public CombatGloveLevelStats[] statsList;
    public Transform powerSmashBlastEffectPrefab;
    public Transform slamPoint;

    // How much do we increase the hitbox hitforce if it's the last hit in the sequence?
    public float lastHitForceMultiplier = 3f;

    // How much do we decrease the hitbox hitforce if it's blocked by an enemy sheild?
    public float hitBoxForceMultiplierIfBlocked = 0.5f;

    public LayerMask explosionTargetLayers = -1;
    public float explosionRadius = 3f; // Radius of the explosion in meter
    public int explosionDamage = 3; // Explosion Damage of the explosion. 
    public float explosionForce = 500f; // Explosion Force of the explosion. 

    /// <summary>
    /// Fixed at 3 here, unlike CombatFist and CombatGlove, which take the combo length from the
    /// level stats.
    /// </summary>
    private int maxHitCount = 3; // Max Hit Count of Mika's Armor. 

    public override void Initialize(GameObject ownerEntityObject)
    {
        base.Initialize(ownerEntityObject);

        if (ownerEntity != null && ownerEntity is PlayerEntity)
        {
            // We assume that the animator controller is a PlayerAnimatorController_Mika type.
            animatorController = ((PlayerEntity)ownerEntity).playerAnimatorController as PlayerAnimatorController_Mika;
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

            // Multiplies in place, so every call compounds the multiplier on the same hitboxes.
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
       // Example: on the third hit the force is tripled with lastHitForceMultiplier 3.
       bool isLastHit = animatorController.currentHitCount == maxHitCount;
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
        // Ignores attack input entirely while a slam is playing.
        if (animatorController.isSlamming)
        {
            return;
        }

        if (animatorController.isAttacking)
        {
            // Extra presses after the last hit of the combo are ignored.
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
                // A rate of 1 snaps facing to the target at once when a combo starts.
                LockOnTarget(nearestTarget, 1f);
            }
        }

        // While attacking, facing turns toward the target a little each press, scaled by frame
        // time.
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
    public void UnleashArmorSlam()
    {
        // Centered on slamPoint, not on the weapon.
        ObjectPool.Spawn(powerSmashBlastEffectPrefab, slamPoint.position, Quaternion.identity);

        Collider[] hitColliders = Physics.OverlapSphere(slamPoint.position, explosionRadius, explosionTargetLayers, QueryTriggerInteraction.Ignore);

        if (hitColliders != null && hitColliders.Length > 0)
        {
            for (int i = 0; i < hitColliders.Length; ++i)
            {
                Entity entity = hitColliders[i].GetComponent<Entity>();
                // The owner is skipped; an entity with several colliders in range is hit once per
                // collider.
                if (entity == null || entity == ownerEntity) continue;

                Vector3 vecToEntity = entity.transform.position - slamPoint.position;
                // Flattened so knockback is horizontal; a target exactly above slamPoint gets a
                // zero vector and no push.
                vecToEntity.y = 0f;

                entity.ApplyDamage(explosionDamage, entity.transform.position, ownerEntity);
                entity.AddForce(vecToEntity.normalized * explosionForce);
            }
        }
    }

}
