/*
 * Drives the leader's animator for a melee combo and crossbow fire, and aims the crossbow bone by
 * hand. Update reads the layer-0 state tag each frame into isAttacking and copies it to the
 * character controller. Attack requests work through triggers and the continueNextHit bool, and
 * the animator's state behaviour calls OnAttackStateEnter to raise AttackStateEnterEvent.
 * LateUpdate reads the isCrossbowFiring bool to decide whether to overwrite the aim bone's
 * rotation, and bone and aim-line references come from the model binder's event.
 */
using System;
using UnityEngine;

public class AnimatorController_CodeMercenary_Leader : AnimatorController_CodeMercenary
{
    public event Action AttackStateEnterEvent;

    /// <summary>
    /// Number of hits in a full combo; the attack state moves on to a new decision once
    /// currentHitCount reaches it.
    /// </summary>
    public const int MaxAttackHitCount = 3;
    /// <summary>
    /// Public and static so the animator's state behaviour can clear the same parameter each time
    /// an attack state is entered.
    /// </summary>
    public static readonly int AnimParam_ContinueNextHit = Animator.StringToHash("continueNextHit");

    private readonly int AnimParam_AttackCancelled = Animator.StringToHash("attackCancelled");
    private readonly int AnimParam_Attack = Animator.StringToHash("attack");
    private readonly int AnimTag_Attack = Animator.StringToHash("Attack");

    private const int AnimatorUpperPartLayer = 1;
    protected static readonly int AnimParam_CrossbowFiring = Animator.StringToHash("isCrossbowFiring");

    #region Reference from model.
    // Reference from entity.
    public EntityCharacterController playerCharacterController;

    // Reference from model.
    private Transform crossbowAimTarget;
    public EntityModelBinder modelBinder;
    public Transform crossbowAimBone;
    public Vector3 crossbowAimBoneRotationOffset;
    public AimLine aimLine;
    #endregion Reference from model.

    public bool isAttacking { get; private set; }
    public int currentHitCount { get; set; }

    protected override void Start()
    {
        // Event Registration.
        if (modelBinder != null)
        {
            modelBinder.EntityModelSetEvent += OnEntityModelSet;
            // Applies the currently selected model right away, so the references are filled even
            // if the event never fires again.
            OnEntityModelSet(modelBinder.selectedEntityModel);
        }

        base.Start();
    }
    protected override void Update()
    {
        base.Update();

        // Update is attacking.
        isAttacking = IsAttacking();

        if (playerCharacterController != null)
        {
            playerCharacterController.isAttacking = isAttacking;
        }
    }
    private void LateUpdate()
    {
        // Runs after the Animator has posed the skeleton for the frame, so the rotation written
        // here replaces the animated bone pose instead of being overwritten by it.
        UpdateCrossbowAimBoneRotation();
    }

    // Attack.
    public void StartAttack()
    {
        // Clears a cancel left over from an earlier CancelNextHit so it can't abort the attack
        // requested here.
        animator.ResetTrigger(AnimParam_AttackCancelled);

        animator.SetTrigger(AnimParam_Attack);
    }
    public void ContinueNextHit()
    {
        animator.SetBool(AnimParam_ContinueNextHit, true);
    }
    public void CancelNextHit()
    {
        animator.SetBool(AnimParam_ContinueNextHit, false);
        // Both the bool and the trigger are set here; StartAttack resets this trigger again before
        // the next attack.
        animator.SetTrigger(AnimParam_AttackCancelled);
    }
    public bool IsAttacking()
    {
        // Compares the tag hash, not a parameter, and reads only layer 0, so an Attack tag on
        // another layer does not count.
        return animator.GetCurrentAnimatorStateInfo(0).tagHash == AnimTag_Attack;
    }

    public void OnAttackStateEnter()
    {
        if (AttackStateEnterEvent != null)
        {
            AttackStateEnterEvent();
        }
    }

    // Shoot.
    public bool IsCrossbowFiring()
    {
        return animator.GetBool(AnimParam_CrossbowFiring);
    }
    public void Crossbow_StartFiring()
    {
        // Raises alert when firing starts; Crossbow_EndFiring only marks the alert level as ready
        // to reset.
        ToggleAlertState(true);

        animator.SetBool(AnimParam_CrossbowFiring, true);
    }
    public void Crossbow_EndFiring()
    {
        // This avoids the case that this method is invoked by an animation event while the animator component is deactivated.
        if (!animator.isActiveAndEnabled)
        {
            return;
        }

        animator.SetBool(AnimParam_CrossbowFiring, false);

        // Alert.
        readyToResetAlertLevel = true;

        ToggleAimLine(false);
    }

    public void ToggleAimLine(bool active)
    {
        if (aimLine != null)
        {
            aimLine.gameObject.SetActive(active);

            if (active)
            {
                aimLine.UpdateAimLine();
            }
        }
    }

    public void SetCrossbowAimTarget(Transform target)
    {
        crossbowAimTarget = target;
    }

    private void UpdateCrossbowAimBoneRotation()
    {
        // Guard is not holding a crossbow.
        if (crossbowAimBone == null)
        {
            return;
        }

        // Is not crossbow firing state.
        if (!IsCrossbowFiring())
        {
            return;
        }

        // Without a target the crossbow aims along this object's forward direction.
        Vector3 aimDirection = transform.forward;
        if (crossbowAimTarget != null)
        {
            aimDirection = crossbowAimTarget.position - ownerEntityTransform.position;
        }

        Quaternion bonelessAimRotation = Quaternion.LookRotation(aimDirection);
        // The offset is multiplied on the right, so it rotates within the aim's own frame; e.g.
        // (0, 90, 0) turns the bone 90 degrees about the aim's local up.
        bonelessAimRotation *= Quaternion.Euler(crossbowAimBoneRotationOffset);

        crossbowAimBone.rotation = bonelessAimRotation;
    }

    // Event.
    private void OnEntityModelSet(EntityModel model)
    {
        if (model == null)
        {
            return;
        }

        // A null model or one of another type leaves the previous bone and aim line references in
        // place.
        CodeMercenaryModel_Leader codeMercenaryModel = model as CodeMercenaryModel_Leader;
        if (codeMercenaryModel == null)
        {
            return;
        }

        // Get references from model.
        crossbowAimBone = codeMercenaryModel.crossbowAimBone;
        aimLine = codeMercenaryModel.aimLine;
    }
}
