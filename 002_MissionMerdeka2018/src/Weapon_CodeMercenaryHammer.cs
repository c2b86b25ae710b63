/*
 * Implements the hammer mercenary's weapon: a combo attack forwarded to its animator controller,
 * and a charged hammer smash. Standby sets a charging flag, which Update uses to grow the dash
 * force each frame and stretch the aim indicator. Unleashing drops the flag, takes energy from a
 * player owner, pushes the owner forward by the charged force, and shows the smash effect group
 * for a fixed time, after which a coroutine calls Cancel. Cancel resets the smash flag, the
 * effects, the animator and the character controller, and it also runs when a state aborts the
 * smash. Effect objects and the hitbox binder come from the model binder's event.
 */
using UnityEngine;

public class Weapon_CodeMercenaryHammer : CombatWeapon
{
    public EntityCharacterController characterController;
    public EntityModelBinder modelBinder;
    public AnimatorController_CodeMercenary_Hammer animatorController;

    public GameObject hammerSmashEffectGroup;
    public GameObject hammerSmashStandbyEffect;
    public Transform hammerSmashAimIndicator;
    public float hammerSmashAimIndicatorLengthMin;

    public float dashForceMin = 50.0f;
    public float dashForceMax = 200.0f;
    public float dashForceChargeRate = 10.0f;
    public float energyCost = 1.0f;
    public float buttonHoldDownDurationToUnleashHammerSmash = 0.2f;
    public float hammerSmashEffectDuration = 1.0f;
    public float playerFaceRotationSpeedWhileAiming = 1.0f;
    public float hammerSmashAimIndicatorLengthMax = 1.5f;

    private Coroutine hammerSmashEffectActivationCoroutine;

    private bool isHammerSmashStandbying;
    private float buttonDownTime;
    /// <summary>
    /// Nullable so ResetCharacterController restores the face rotation speed only when a value was
    /// stored, and only once.
    /// </summary>
    private float? originalPlayerFaceRotationSpeed;
    private float currentDashForce;

    private void Start()
    {
        // Event Registration.
        if (modelBinder != null)
        {
            modelBinder.EntityModelSetEvent += OnEntityModelSet;
            OnEntityModelSet(modelBinder.selectedEntityModel);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (isHammerSmashStandbying)
        {
            currentDashForce += dashForceChargeRate * Time.deltaTime;
            // The clamp also lifts any value below dashForceMin. E.g. a rate of 10 starting from
            // 50 reaches the 200 cap after 15 seconds of standby.
            currentDashForce = Mathf.Clamp(currentDashForce, dashForceMin, dashForceMax);

            UpdateHammerSmashAimIndicator();
        }
    }

    // Weapon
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
        bool inAttack = animatorController.isAttacking;
        if (inAttack)
        {
            // A hit count of 2 or more drops the request, so later presses can't extend the combo
            // past that point.
            bool badTiming = animatorController.currentHitCount >= 2;
            if (!badTiming)
            {
                ContinueNextHit();
            }
        }
        else if (ownerEntity.isGrounded)
        {
            StartAttack();
            inAttack = true;

            // Lock-on
            if (nearestTarget != null)
            {
                // The first lock-on passes 1.0 rather than the per-frame rotation step used below.
                LockOnTarget(nearestTarget, 1.0f);
            }
        }

        // Runs for both a continued attack and a fresh one, turning toward the target by a step
        // scaled to the frame time.
        if (inAttack && nearestTarget != null)
        {
            // Lock-on
            LockOnTarget(nearestTarget, targetLockOnRotationSpeed * GameTime.deltaTime);
        }
    }
    public override void OnActionButtonPressed()
    {
    }
    public override void OnActionButtonUp()
    {
    }

    // Weapon.
    public override void Cancel()
    {
        // Hammer smash.
        isHammerSmashStandbying = false;
        DeactivateHammerSmashEffect();
        ToggleHammerSmashStandbyEffect(false);
        animatorController.HammerSmash_Cancel();

        // Character controller.
        ResetCharacterController();
    }
    private void ResetCharacterController()
    {
        if (characterController != null)
        {
            characterController.canMove = true;

            if (originalPlayerFaceRotationSpeed != null)
            {
                characterController.faceRotationSpeed = originalPlayerFaceRotationSpeed.Value;
                // Cleared so a second Cancel does not reapply the stored speed.
                originalPlayerFaceRotationSpeed = null;
            }
        }
    }

    // Hammer smash.
    public void HammerSmashStandby()
    {
        isHammerSmashStandbying = true;

        animatorController.HammerSmash_Standby();

        ToggleHammerSmashStandbyEffect(true);

        // Starting at the minimum gives the indicator the length mapped from the lowest force.
        currentDashForce = dashForceMin;

        UpdateHammerSmashAimIndicator();
    }
    public void UnleashHammerSmash()
    {
        isHammerSmashStandbying = false;

        if (ownerEntity is PlayerEntity)
        {
            PlayerEntity playerEntity = (PlayerEntity)ownerEntity;
            // Energy is spent only when the owner is a player; other owners pay nothing.
            playerEntity.energy -= energyCost;
        }

        animatorController.HammerSmash_Unleash();

        Vector3 force = ownerEntity.transform.forward;
        force *= currentDashForce;
        // The direction is the owner's facing at unleash time, scaled by the charge; e.g. forward
        // (0, 0, 1) at a charge of 120 adds (0, 0, 120).
        ownerEntity.AddForce(force, ForceMode.Force);
        ActivateHammerSmashEffect();

        // Effect.
        ToggleHammerSmashStandbyEffect(false);
    }

    // Effect.
    private void ToggleHammerSmashStandbyEffect(bool active)
    {
        // Effect.
        if (hammerSmashStandbyEffect != null)
        {
            hammerSmashStandbyEffect.SetActive(active);
        }

        // Indicator.
        if (hammerSmashAimIndicator != null)
        {
            hammerSmashAimIndicator.gameObject.SetActive(active);
        }
    }
    private void ToggleHammerSmashEffectGroup(bool active)
    {
        if (hammerSmashEffectGroup != null)
        {
            hammerSmashEffectGroup.SetActive(active);
        }
    }
    private void ActivateHammerSmashEffect()
    {
        // Reset from a possibility that hammer smash is invoked while last hammer smash effect hasn't been deactivated.
        if (hammerSmashEffectGroup.activeSelf)
        {
            // Deactivating first also stops the previous timer coroutine before a new one is
            // stored in the same field.
            DeactivateHammerSmashEffect();
        }

        hammerSmashEffectActivationCoroutine = StartCoroutine(ActivatingHammerSmashEffect());
    }
    private System.Collections.IEnumerator ActivatingHammerSmashEffect()
    {
        ToggleHammerSmashEffectGroup(true);

        float startTime = Time.time;
        // Yields frame by frame until hammerSmashEffectDuration seconds of Time.time have passed,
        // e.g. 1 s with the default.
        while (Time.time - startTime < hammerSmashEffectDuration)
        {
            yield return null;
        }

        // Cancel hides the effect group, so the effect and the smash end together.
        OnHammerSmashFinished();
    }

    private void OnHammerSmashFinished()
    {
        Cancel();
    }

    private void DeactivateHammerSmashEffect()
    {
        // Deactivate activation coroutine for avoiding interfering current state when it was activated again after elapsed time since last invokation.
        if (hammerSmashEffectActivationCoroutine != null)
        {
            StopCoroutine(hammerSmashEffectActivationCoroutine);
            hammerSmashEffectActivationCoroutine = null;
        }

        ToggleHammerSmashEffectGroup(false);
    }

    private void UpdateHammerSmashAimIndicator()
    {
        // hammerSmashAimIndicator is read without a null check, so standby needs one assigned.
        Vector3 localScale = hammerSmashAimIndicator.localScale;

        // The z scale follows the charged force, which is passed with its min and max and the
        // indicator's length min and max to MathHelper.Map.
        localScale.z = MathHelper.Map(
            currentDashForce, 
            dashForceMin, 
            dashForceMax, 
            hammerSmashAimIndicatorLengthMin, 
            hammerSmashAimIndicatorLengthMax);

        hammerSmashAimIndicator.localScale = localScale;
    }

    // Event.
    private void OnEntityModelSet(EntityModel model)
    {
        if (model == null)
        {
            return;
        }

        // A model of another type leaves all effect references as they were.
        CodeMercenaryModel_Hammer codeMercenaryModel = model as CodeMercenaryModel_Hammer;
        if (codeMercenaryModel == null)
        {
            return;
        }

        // Get references from model.
        hammerSmashEffectGroup = codeMercenaryModel.hammerSmashEffectGroup;
        hammerSmashStandbyEffect = codeMercenaryModel.hammerSmashStandbyEffect;
        hammerSmashAimIndicator = codeMercenaryModel.hammerSmashAimIndicator;

        EntityHitboxBinder hitboxBinder = codeMercenaryModel.hitboxBinder;
        // Passes the model's hitbox binder on to the base weapon.
        SetHitboxBinder(hitboxBinder);
    }
}
