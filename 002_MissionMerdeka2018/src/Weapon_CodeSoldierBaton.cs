/*
 * Baton weapon that passes attack calls to the baton animator controller and handles the action
 * button. A press starts an attack when grounded, or queues another combo hit while attacking
 * below the hit cap, turning toward the nearest target either way. On Start it subscribes to the
 * model binder so the hitbox binder comes from each baton model set, and it applies the current
 * model at once.
 */
using UnityEngine;

public class Weapon_CodeSoldierBaton : CombatWeapon
{
    public EntityModelBinder modelBinder;
    public AnimatorController_CodeSoldier_Baton animatorController;
    
    private void Start()
    {
        if (modelBinder != null)
        {
            modelBinder.EntityModelSetEvent += OnEntityModelSet;
            OnEntityModelSet(modelBinder.selectedEntityModel);
        }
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
        animatorController.CancelNextHit();
    }

    public override void OnActionButtonDown()
    {
        var isAttacking = animatorController.isAttacking;
        if (isAttacking)
        {
            // currentHitCount comes from the entered state's hitCount; a state set to 3 meets the
            // cap, so no more hits are queued.
            if (animatorController.currentHitCount < AnimatorController_CodeSoldier_Baton.MaxAttackHitCount)
            {
                ContinueNextHit();    
            }
        }
        else if (ownerEntity.isGrounded)
        {
            StartAttack();
            // Setting the local lets the same press also run the per-frame lock-on below.
            isAttacking = true;
            
            if (nearestTarget != null)
            {
                // A starting press calls LockOnTarget with 1, and the block below then calls it
                // again with targetLockOnRotationSpeed scaled by frame time.
                LockOnTarget(nearestTarget, 1);
            }
        }

        if (isAttacking && nearestTarget != null)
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

    private void OnEntityModelSet(EntityModel model)
    {
        if (model == null)
        {
            return;
        }

        var codeSoldierModel = model as CodeSoldierModel_Baton;
        if (codeSoldierModel == null)
        {
            return;
        }

        var hitboxBinder = codeSoldierModel.hitboxBinder;

        // Null models and other model types return early, keeping the previous hitbox binder.
        SetHitboxBinder(hitboxBinder);
    }
}
