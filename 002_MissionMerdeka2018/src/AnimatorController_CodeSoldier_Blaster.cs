/*
 * Adds blaster aim, fire and cancel triggers to the soldier animator controller and manages an aim
 * line. On Start it subscribes to the model binder so the aim line is taken from each blaster
 * model that is set, and it applies the current model at once. Aiming and firing raise the alert
 * state. Cancelling sets readyToResetAlertLevel so the base Update lowers alert after the reset
 * duration.
 */
using System;
using UnityEngine;

[Obsolete]
public class AnimatorController_CodeSoldier_Blaster : AnimatorController_CodeSoldier
{
    protected static readonly int AnimParam_BlasterAim = Animator.StringToHash("blaster_aim");
    protected static readonly int AnimParam_BlasterFire = Animator.StringToHash("blaster_fire");
    protected static readonly int AnimParam_BlasterCancelled = Animator.StringToHash("blaster_cancelled");
    
    protected static readonly int AnimState_BlasterFiring = Animator.StringToHash("Blaster_Firing");

    public EntityModelBinder modelBinder;
    public AimLine aimLine;
    

    protected override void Start()
    {
        // The event only reports later changes, so the model already selected is handled by the
        // direct call that follows.
        if (modelBinder != null)
        {
            modelBinder.EntityModelSetEvent += OnEntityModelSet;
            OnEntityModelSet(modelBinder.selectedEntityModel);
        }
        
        base.Start();
    }

    public void Blaster_StartAiming()
    {
        ToggleAlertState(true);
        // Stale fire and cancel triggers are cleared so they cannot fire straight out of the new
        // aim.
        animator.ResetTrigger(AnimParam_BlasterFire);
        animator.ResetTrigger(AnimParam_BlasterCancelled);
        animator.SetTrigger(AnimParam_BlasterAim);
    }

    public void Blaster_Fire()
    {
        ToggleAlertState(true);
        animator.SetTrigger(AnimParam_BlasterFire);
        ToggleAimLine(false);
    }

    public void Blaster_Cancel()
    {
        animator.ResetTrigger(AnimParam_BlasterAim);
        animator.ResetTrigger(AnimParam_BlasterFire);
        animator.SetTrigger(AnimParam_BlasterCancelled);

        // Alert is not lowered here; the base Update lowers it once the level is 1 and
        // alertResetDuration has passed since alert began.
        readyToResetAlertLevel = true;
        
        ToggleAimLine(false);
    }

    public bool Blaster_IsFiring()
    {
        // Compares the short name of layer 0's current state, so a transition still on another
        // state reads as not firing.
        return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimState_BlasterFiring;
    }

    public void ToggleAimLine(bool active)
    {
        if (aimLine != null)
        {
            // With no aim line nothing happens; showing it also refreshes it through
            // UpdateAimLine.
            aimLine.gameObject.SetActive(active);

            if (active)
            {
                aimLine.UpdateAimLine();
            }
        }
    }

    private void OnEntityModelSet(EntityModel model)
    {
        if (model == null)
        {
            return;
        }

        var codeSoldierModel = model as CodeSoldierModel_Blaster;
        if (codeSoldierModel == null)
        {
            return;
        }

        // Null models and other model types return early and leave the previous aim line in place.
        aimLine = codeSoldierModel.aimLine;
    }
}
