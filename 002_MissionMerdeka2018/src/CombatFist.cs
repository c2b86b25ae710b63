using UnityEngine;

public class CombatFist : CombatWeapon
{
    public PlayerAnimatorController_Rudy animatorController;
    public CombatGloveLevelStats[] statsList;

    // How much do we increase the hitbox hitforce if it's the last hit in the sequence?
    public float lastHitForceMultiplier = 3f;

    // How much do we decrease the hitbox hitforce if it's blocked by an enemy sheild?
    public float hitBoxForceMultiplierIfBlocked = 0.5f;

    public override void Initialize(GameObject ownerEntityObject)
    {
        base.Initialize(ownerEntityObject);

        if (ownerEntity != null && ownerEntity is PlayerEntity)
        {
            // We assume that the animator controller is a PlayerAnimatorController_Rudy type.
            animatorController = ((PlayerEntity)ownerEntity).playerAnimatorController as PlayerAnimatorController_Rudy;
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
        // Reads the current level each hit, so an upgrade mid-combo changes which hit counts as
        // last.
        CombatGloveLevelStats stats = LevelStatsUtility.GetCurrentStats<CombatGloveLevelStats>(statsList, level);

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

    public override void Cancel()
    {
        base.Cancel();
        // Also stops pursuing the target, which the other combat weapons do not do on cancel.
        CancelPursueTarget();
    }

    public override void OnActionButtonDown()
    {
        CombatGloveLevelStats stats = LevelStatsUtility.GetCurrentStats<CombatGloveLevelStats>(statsList, level);
        // Combo length comes from level stats, so upgrades can lengthen the combo.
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
}
