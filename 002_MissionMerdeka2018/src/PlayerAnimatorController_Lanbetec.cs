/*
 * Animation glue for a combo fighter whose next hit is chosen through an integer animator
 * parameter; it also covers charged attacks, analyze, and a charge-projectile attack.
 * OnEnterComboState resets the choice on each combo state. SetTargetNextCombo proposes a branch,
 * EnableTransitionToNextCombo opens the window, and ContinueNextHit latches the branch and writes
 * it only once the window is open. Attacks may lock rotation and zero gravity. Update undoes both
 * as soon as no Attack-tagged state plays, so an interrupted attack does not leave the player
 * frozen. Weapon effects go through the equipped weapon cast to CombatSuit.
 */
using UnityEngine;

public class PlayerAnimatorController_Lanbetec : PlayerAnimatorController, IChargeProjectileGadgetAnimator
{
    public static readonly int AnimParam_SelectedNextCombo = Animator.StringToHash("selectedNextCombo");

    readonly int AnimTag_Attack = Animator.StringToHash("Attack");

    readonly int AnimState_Analyze = Animator.StringToHash("Analyze");

    readonly int AnimParam_IsAnalyzing = Animator.StringToHash("isAnalyzing");
    readonly int AnimParam_IsAttackCharging = Animator.StringToHash("isAttackCharging");
    readonly int AnimParam_AttackChargeLevel = Animator.StringToHash("attackChargeLevel");
    readonly int AnimParam_StartAttack = Animator.StringToHash("startAttack");
    readonly int AnimParam_IsAttackTargetInAir = Animator.StringToHash("isAttackTargetInAir");
    
    protected readonly int AnimParam_LollipopAttackCharge = Animator.StringToHash("lollipopAttack_charge");
    protected readonly int AnimParam_LollipopAttackFire = Animator.StringToHash("lollipopAttack_fire");
    protected readonly int AnimParam_LollipopAttackCancelled = Animator.StringToHash("lollipopAttack_cancelled");

    const int AnimatorUpperPartLayer = 2;

    /// <summary>
    /// Branch proposed for the current combo state; 0 after each state entry.
    /// </summary>
    int targetNextCombo;
    /// <summary>
    /// Branch actually chosen; -1 means none yet, and IsNextComboSelected tests for exactly that
    /// value.
    /// </summary>
    int selectedNextCombo = -1;
    /// <summary>
    /// Stored on entry, so calls that arrive while layer 0 is in a different state can be ignored.
    /// </summary>
    AnimatorStateInfo currentComboState;
    bool canTransitionToNextCombo;
    bool lockPlayerRotation;

    /// <summary>
    /// Record that an attack locked rotation or froze gravity, so Update knows to undo it.
    /// </summary>
    bool isAttackingAndPlayerRotationLocked;
    bool isAttackingAndPlayerGravityFreezed;
    
    public bool isAttacking { get; private set; }
    public int currentHitCount { get; set; }
    public bool canCharge { get; private set; }

    void Update()
    {
        isAttacking = IsAttacking();

        playerActionController.playerEntity.shouldCancelActionByLightDamage = !isAttacking;

        playerCharacterController.isAttacking = isAttacking;

        // Example: damage knocks the player out of an airborne attack. The tag is no longer
        // Attack, so the next Update restores rotation and gravity.
        if (!isAttacking)
        {
            if (isAttackingAndPlayerRotationLocked)
            {
                isAttackingAndPlayerRotationLocked = false;
                TogglePlayerRotationLock(false);
            }

            if (isAttackingAndPlayerGravityFreezed)
            {
                isAttackingAndPlayerGravityFreezed = false;
                ResetGravity();
            }
        }
    }

    public void StartAttack()
    {
        animator.SetTrigger(AnimParam_StartAttack);
        ToggleBranchAttackEffect(false);
    }

    public void TogglePlayerRotationLock(bool value)
    {
        lockPlayerRotation = value;
        playerCharacterController.canRotate = !lockPlayerRotation;

        // Passing false also clears the record, so Update will not unlock a second time.
        isAttackingAndPlayerRotationLocked = lockPlayerRotation;
    }

    public void EnableTransitionToNextCombo()
    {
        canTransitionToNextCombo = true;
    }

    public void SetTargetNextCombo(int value)
    {
        int currentStateHash = animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
        // Ignores proposals made while layer 0 is not the combo state last reported as entered.
        if (currentStateHash != currentComboState.shortNameHash)
            return;

        this.targetNextCombo = value;
    }

    public void OnEnterComboState(AnimatorStateInfo currentComboState, bool autoContinue, bool canCharge)
    {
        this.currentComboState = currentComboState;
        this.canCharge = canCharge;

        // Without auto-continue, nothing is selected and the window stays shut until enabled. With
        // it, branch 0 is pre-selected and the window is open, and 0 is written to the animator at
        // once below.
        if (!autoContinue)
        {
            this.selectedNextCombo = -1;
            this.targetNextCombo = 0;
            this.canTransitionToNextCombo = false;
        }
        else
        {
            this.selectedNextCombo = 0;
            this.targetNextCombo = 0;
            this.canTransitionToNextCombo = true;
        }

        animator.SetInteger(AnimParam_SelectedNextCombo, selectedNextCombo);
        // Vertical velocity is cancelled on every combo state entry.
        playerCharacterController.CancelVerticalVelocity();
    }

    bool IsNextComboSelected()
    {
        return selectedNextCombo != -1;
    }

    public void ContinueNextHit()
    {
        // The first call in a state latches the proposal. Example: target 2 is latched while the
        // window is shut. A later SetTargetNextCombo(1) does not change it, and the next call
        // after the window opens writes 2.
        if (!IsNextComboSelected())
            this.selectedNextCombo = this.targetNextCombo;

        if (!canTransitionToNextCombo)
            return;

        animator.SetInteger(AnimParam_SelectedNextCombo, selectedNextCombo);

        ToggleBranchAttackEffect(false);
    }
    
    public bool IsAttacking()
    {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        return stateInfo.tagHash == AnimTag_Attack;
    }

    public void AddForceWithPursue(string forceVectorString)
    {
        // With a target, the weapon pursues it; with none, force falls back to AddForce with the
        // given string.
        Transform nearestTarget = playerActionController.equippedWeapon.nearestTarget;
        if (nearestTarget != null)
        {
            (playerActionController.equippedWeapon as CombatSuit).StartPursueTarget(nearestTarget);
        }
        else
        {
            AddForce(forceVectorString);
        }
    }

    public void ToggleAttackCharging(bool isCharging)
    {
        // These three setters do nothing when no animator is assigned or it is not active and
        // enabled.
        if (animator == null || !animator.isActiveAndEnabled)
            return;

        animator.SetBool(AnimParam_IsAttackCharging, isCharging);
    }

    public void SetAttackChargeLevel(int level)
    {
        if (animator == null || !animator.isActiveAndEnabled)
            return;

        animator.SetInteger(AnimParam_AttackChargeLevel, level);
    }

    public void SetIsAttackTargetInAir(bool value)
    {
        if (animator == null || !animator.isActiveAndEnabled)
            return;

        animator.SetBool(AnimParam_IsAttackTargetInAir, value);
    }

    public void UnleashEnergyBlast()
    {
        (playerActionController.equippedWeapon as CombatSuit).UnleashEnergyBlast();
    }

    /// <summary>
    /// Shows the branch effect only if layer 0 is still in the combo state last reported; stateName
    /// is not consulted.
    /// </summary>
    public void ShowBranchAttackEffect(string stateName)
    {
        int currentStateHash = animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
        if (currentStateHash != currentComboState.shortNameHash)
            return;

        ToggleBranchAttackEffect(true);
    }

    void ToggleBranchAttackEffect(bool active)
    {
        (playerActionController.equippedWeapon as CombatSuit).ToggleBranchAttackEffect(active);
    }

    public override void Landed(bool hasMovementInput)
    {
        // Landing is ignored while an Attack-tagged state plays; base.Landed runs only otherwise.
        if (isAttacking)
            return;

        base.Landed(hasMovementInput);
    }

    #region ChargeProjectileGadgetAnimator

    public void ChargeProjectileAttack_Begin()
    {
        // Stale fire and cancel triggers are cleared before charging, so a new charge is not ended
        // at once.
        animator.ResetTrigger(AnimParam_LollipopAttackFire);
        animator.ResetTrigger(AnimParam_LollipopAttackCancelled);
        animator.SetTrigger(AnimParam_LollipopAttackCharge);
    }

    public void ChargeProjectileAttack_Unleash()
    {
        animator.SetTrigger(AnimParam_LollipopAttackFire);
    }

    public void ChargeProjectileAttack_Cancel()
    {
        animator.SetTrigger(AnimParam_LollipopAttackCancelled);
    }

    #endregion

    public void StartAnalyze()
    {
        // The bool is set before the crossfade; CancelAnalyze clears it.
        animator.SetBool(AnimParam_IsAnalyzing, true);
        animator.CrossFade(AnimState_Analyze, 0.1f);
    }

    public void CancelAnalyze()
    {
        // Returns quietly when the animator is inactive, but expects one to be assigned.
        if (!animator.isActiveAndEnabled)
            return;

        animator.SetBool(AnimParam_IsAnalyzing, false);
    }

    public void FreezeGravity()
    {
        // A factor of 0 removes gravity until ResetGravity is called.
        playerCharacterController.SetGravityFactor(0);

        // for handling if animation breaks in air (e.g. interrupted by damage)
        isAttackingAndPlayerGravityFreezed = true;
    }

    public void ResetGravity()
    {
        playerCharacterController.ResetGravityFactor();

        isAttackingAndPlayerGravityFreezed = false;
    }
}
