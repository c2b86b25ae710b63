/*
 * Charged shield-dash weapon. Pressing the button while grounded, with enough energy for a player
 * owner, starts standby. In standby the dash force grows from dashForceMin toward dashForceMax,
 * and the aim indicator stretches to match. Holding past the threshold locks movement and slows
 * turning. Releasing before the threshold cancels; releasing after it spends energy and pushes the
 * owner forward. The effect then runs for shieldCrashEffectDuration before Cancel resets
 * everything. The model binder supplies the effect objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon_CodeSoldierShield : ControllableEntityWeapon
{
	public EntityCharacterController characterController;

	public EntityModelBinder modelBinder;

	public AnimatorController_CodeSoldier_Shield animatorController;

	public float dashForceMin = 50;
	public float dashForceMax = 200;

	public float dashForceChargeRate = 10;

	public float energyCost = 1;
	public float buttonHoldDownDurationToUnleashShieldCrash = 0.2f;

	public GameObject shieldCrashEffectGroup;
	public GameObject shieldCrashStandbyEffect;
	public float shieldCrashEffectDuration = 1;

	private Coroutine shieldCrashEffectActivationCoroutine;


	private bool isShieldCrashStandbying;
	private float buttonDownTime;

	private float? originalPlayerFaceRotationSpeed = null;

	private float currentDashForce;

	public float playerFaceRotationSpeedWhileAiming = 1;
	public Transform shieldCrashAimIndicator;
	public float shieldCrashAimIndicatorLengthMin;
	public float shieldCrashAimIndicatorLengthMax = 1.5f;


	private void Start()
	{
		if(modelBinder != null)
		{
			modelBinder.EntityModelSetEvent += OnEntityModelSet;
			OnEntityModelSet(modelBinder.selectedEntityModel);
		}
	}

	protected override void Update ()
	{
		base.Update();

		if(isShieldCrashStandbying)
		{
			// The force grows at dashForceChargeRate per second: with min 50 and rate 10, three
			// seconds of holding give 80, and 200 is reached after 15 seconds. The clamp also
			// keeps the force at least at the minimum.
			currentDashForce += dashForceChargeRate * Time.deltaTime;
			currentDashForce = Mathf.Clamp(currentDashForce, dashForceMin, dashForceMax);

			UpdateShieldCrashAimIndicator();
		}
	}

	public override void OnActionButtonDown()
	{
		if(isShieldCrashStandbying)
		{
			return;
		}

		if(!characterController.isGrounded)
		{
			return;
		}

		// Energy is checked here, and spent in UnleashShieldCrash, only when the owner is a
		// PlayerEntity; other owners dash for free.
		if(ownerEntity is PlayerEntity)
		{
			var player = ownerEntity as PlayerEntity;

			if(player.energy < energyCost)
			{
				Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer(player);
				return;
			}
		}

		if(animatorController.IsPlayingShieldCrash())
		{
			return;				
		}

		// The turning speed is saved before aiming slows it; ResetCharacterController restores it
		// once and then clears the saved value.
		originalPlayerFaceRotationSpeed = characterController.faceRotationSpeed;

		currentDashForce = dashForceMin;
		buttonDownTime = Time.time;		

		ShieldCrashStandby();

		UpdateShieldCrashAimIndicator();
	}

	public override void OnActionButtonPressed()
	{
		if(!isShieldCrashStandbying)
		{
			return;
		}

		if(!characterController.isGrounded)
		{
			Cancel();
			return;
		}

		if(characterController.playerActionController.HasInteraction())
		{
			Cancel();
			return;
		}

		// Below the threshold the character still moves freely. With a threshold of 0.2, a release
		// at 0.15 s cancels without spending energy, while holding to 0.5 s locks movement and
		// allows a dash.
		if(Time.time - buttonDownTime > buttonHoldDownDurationToUnleashShieldCrash)
		{
			characterController.canMove = false;
			characterController.faceRotationSpeed = playerFaceRotationSpeedWhileAiming;			
		}
	}

	public override void OnActionButtonUp()
	{
		if(!isShieldCrashStandbying)
		{
			return;
		}

		if(Time.time - buttonDownTime < buttonHoldDownDurationToUnleashShieldCrash)
		{
			Cancel();
			return;
		}

		// The controller is reset right after the force is applied, so the player can move again
		// while the dash effect plays.
		UnleashShieldCrash();

		ResetCharacterController();
	}

	/// <summary>
	/// Cancel is reached from a short tap, from leaving the ground, from a pending interaction and
	/// from the end of the effect coroutine. It clears standby, hides the effects and restores the
	/// controller.
	/// </summary>
	public override void Cancel()
	{
		isShieldCrashStandbying = false;

		DeactivateShieldCrashEffect();
		ToggleShieldCrashStandbyEffect(false);
		animatorController.ShieldCrash_Cancel();

		ResetCharacterController();
	}

	private void ResetCharacterController()
	{
		if(characterController != null)
		{
			characterController.canMove = true;

			if(originalPlayerFaceRotationSpeed != null)
			{
				characterController.faceRotationSpeed = originalPlayerFaceRotationSpeed.Value;
				originalPlayerFaceRotationSpeed = null;
			}
		}
	}

	public void ShieldCrashStandby()
	{
		isShieldCrashStandbying = true;

		animatorController.ShieldCrash_Standby();
		ToggleShieldCrashStandbyEffect(true);

		currentDashForce = dashForceMin;

		UpdateShieldCrashAimIndicator();
	}

	public void UnleashShieldCrash()
	{
		isShieldCrashStandbying = false;

		if(ownerEntity is PlayerEntity)
		{
			var player = ownerEntity as PlayerEntity;
			player.energy -= energyCost;
		}

		animatorController.ShieldCrash_Unleash();

		// The dash uses the owner's facing at the moment of release, scaled by the charged force.
		Vector3 dashVelocity = ownerEntity.transform.forward;
		dashVelocity *= currentDashForce;

		ownerEntity.AddForce(dashVelocity, ForceMode.Force);

		ActivateShieldCrashEffect();

		ToggleShieldCrashStandbyEffect(false);
	}

	private void ToggleShieldCrashStandbyEffect(bool active)
	{
		if(shieldCrashStandbyEffect != null)
		{
			shieldCrashStandbyEffect.SetActive(active);
		}

		if(shieldCrashAimIndicator != null)
		{
			shieldCrashAimIndicator.gameObject.SetActive(active);
		}
	}

	private void ToggleShieldCrashEffectGroup(bool active)
	{
		if(shieldCrashEffectGroup != null)
		{
			shieldCrashEffectGroup.SetActive(active);
		}
	}

	private void ActivateShieldCrashEffect()
	{
		// A still-active effect from an earlier crash has its coroutine stopped first, so only one
		// timer runs at a time.
		if(shieldCrashEffectGroup.activeSelf)
		{
			DeactivateShieldCrashEffect();
		}

		shieldCrashEffectActivationCoroutine = StartCoroutine(ActivatingShieldCrashEffect());
	}

	/// <summary>
	/// Polls Time.time each frame until the duration has passed, then finishes the crash through
	/// Cancel.
	/// </summary>
	IEnumerator ActivatingShieldCrashEffect()
	{
		ToggleShieldCrashEffectGroup(true);

		float startTime = Time.time;

		while(Time.time - startTime < shieldCrashEffectDuration)
		{
			yield return null;
		}

		OnShieldCrashFinished();
	}

	private void OnShieldCrashFinished()
	{
		Cancel();
	}

	private void DeactivateShieldCrashEffect()
	{
		if(shieldCrashEffectActivationCoroutine != null)
		{
			StopCoroutine(shieldCrashEffectActivationCoroutine);
			shieldCrashEffectActivationCoroutine = null;
		}

		ToggleShieldCrashEffectGroup(false);
	}

	private void UpdateShieldCrashAimIndicator()
	{
		Vector3 dimension = shieldCrashAimIndicator.localScale;
		// The indicator's z scale follows the charge: MathHelper.Map carries currentDashForce from
		// the dash-force range onto the indicator length range.
		dimension.z = MathHelper.Map(currentDashForce, dashForceMin, dashForceMax, shieldCrashAimIndicatorLengthMin, shieldCrashAimIndicatorLengthMax);
		shieldCrashAimIndicator.localScale = dimension;
	}

	/// <summary>
	/// Only CodeSoldierModel_Shield models supply effect references; for any other model the
	/// current references stay as they are. Start subscribes to the binder and also calls this once
	/// for the model already selected.
	/// </summary>
	private void OnEntityModelSet(EntityModel model)
	{

		if(model == null)
		{
			return;
		}

		var codeSoldierModel = model as CodeSoldierModel_Shield;

		if(codeSoldierModel == null)
		{
			return;
		}

		shieldCrashEffectGroup = codeSoldierModel.shieldCrashEffectGroup;
		shieldCrashStandbyEffect = codeSoldierModel.shieldCrashStandbyEffect;
		shieldCrashAimIndicator = codeSoldierModel.shieldCrashAimIndicator;
	}
}
