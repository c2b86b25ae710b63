/*
 * Handles a player's aimed blaster shot through the action button. Button down checks three
 * conditions: not overheated, grounded, and no interaction. If all pass, it turns the character to
 * the nearest target, starts the aim animation, schedules the aim line after
 * aimLineActivationDelay and freezes movement. Holding past buttonHoldDownDurationToStartAiming
 * slows turning and eases the camera forward. Release fires once with recoil and heat, then Cancel
 * clears canShoot, and CancelFiring restores movement, turn speed and camera offset. canShoot ties
 * these calls together: each handler checks it first.
 */
using System.Collections;
using UnityEngine;

public class Weapon_CodeSoldierBlaster : EntityWeapon_ProjectileWeapon
{
	public EntityCharacterController characterController;
	public EntityActionController actionController;
	public AnimatorController_CodeSoldier_Blaster animatorController;

	public float buttonHoldDownDurationToStartAiming = 0.2f;
	public float playerFaceRotationSpeedWhileAiming = 1f;
	public float cameraLookForwardDistance = 3f;
	public float cameraLookAheadSpeed = 10f;
	public float aimLineActivationDelay = 0.5f;
	public float recoilForce = 10f;

	/// <summary>
	/// True from a successful button down until Cancel, and checked first by every handler.
	/// </summary>
	public bool canShoot { get; set; }

	/// <summary>
	/// Real time since startup, so the hold threshold ignores time scale.
	/// </summary>
	private float buttonDownTime;



	/// <summary>
	/// Null means there is nothing to restore. It is filled on button down and cleared once
	/// restored.
	/// </summary>
	private float? originalPlayerFaceRotationSpeed = null;

	public void StartAiming()
	{
		animatorController.Blaster_StartAiming();

		// Stopping any pending delay first means repeated aiming never leaves two coroutines
		// waiting to show the line.
		if (aimLineActivationCoroutine != null)
			StopCoroutine(aimLineActivationCoroutine);

		aimLineActivationCoroutine = StartCoroutine(DelayActivateAimLine());
	}

	private Coroutine aimLineActivationCoroutine;
	private IEnumerator DelayActivateAimLine()
	{
		yield return new WaitForSeconds(aimLineActivationDelay);

		animatorController.ToggleAimLine(true);
	}

	public void Fire()
	{
		projectileWeapon.Fire();
		animatorController.Blaster_Fire();

		// Recoil pushes the owner backward along its facing; recoilForce 10 gives a force of 10
		// opposite to forward.
		Vector3 recoilForceVector = -ownerEntity.transform.forward * recoilForce;
		ownerEntity.AddForce(recoilForceVector, ForceMode.Force);

		HeatUp();
	}

	public void CancelFiring()
	{
		animatorController.ToggleAimLine(false);
		animatorController.Blaster_Cancel();

		if (aimLineActivationCoroutine != null)
		{
			StopCoroutine(aimLineActivationCoroutine);
			// Clearing the handle marks that no delayed activation is pending.
			aimLineActivationCoroutine = null;
		}

		if (characterController != null)
		{
			characterController.canMove = true;

			if (originalPlayerFaceRotationSpeed != null)
			{
				characterController.faceRotationSpeed = (float)originalPlayerFaceRotationSpeed;
				originalPlayerFaceRotationSpeed = null;
			}

			// The camera offset is reset only when a character controller is set.
			if (MainCameraController.instance != null)
				MainCameraController.instance.targetOffset = Vector3.zero;
		}
	}

	#region EntityActionButtonListener

	public override void OnActionButtonDown()
	{
		// A second button down while already aiming is ignored.
		if (canShoot)
			return;

		// Raised first, then lowered by any failing check below, so it stays true only when every
		// check passes.
		canShoot = true;

		if (isOverheat)
		{
			canShoot = false;
			return;
		}

		if (!ownerEntity.isGrounded)
		{
			canShoot = false;
			return;
		}

		if (actionController != null && actionController.HasInteraction())
		{
			canShoot = false;
			return;
		}

		if (characterController != null && canShoot)
		{
			buttonDownTime = Time.realtimeSinceStartup;

			originalPlayerFaceRotationSpeed = characterController.faceRotationSpeed;

			if (targetDetector.nearestTarget != null)
			{
				Vector3 targetDirection = targetDetector.nearestTarget.position - ownerEntity.transform.position;
				targetDirection.y = 0f;

				characterController.LookAtDirection(targetDirection);
			}

			StartAiming();

			characterController.canMove = false;
		}
	}

	public override void OnActionButtonPressed()
	{
		if (!canShoot)
			return;

		if (!ownerEntity.isGrounded)
		{
			Cancel();
			return;
		}

		if (actionController != null && actionController.HasInteraction())
		{
			Cancel();
			return;
		}

		// Example: with the 0.2-second default, the slowdown and camera pan start on the first
		// held frame more than 0.2 real seconds after button down.
		if (Time.realtimeSinceStartup - buttonDownTime > buttonHoldDownDurationToStartAiming)
		{
			characterController.faceRotationSpeed = playerFaceRotationSpeedWhileAiming;

			// Each frame moves the offset a fraction of the remaining way: speed 10 at 0.016
			// seconds covers about 16 percent of it.
			MainCameraController.instance.targetOffset = Vector3.Lerp(
				MainCameraController.instance.targetOffset,
				Vector3.forward * cameraLookForwardDistance,
				cameraLookAheadSpeed * Time.unscaledDeltaTime);
		}
	}

	public override void OnActionButtonUp()
	{
		if (canShoot)
		{
			// Fire runs before Cancel, because Cancel clears canShoot and tears down the aim
			// state.
			Fire();
			Cancel();
		}
	}

	#endregion

	public override void Cancel()
	{
		// Acts only while aiming, so repeated calls do nothing.
		if (!canShoot)
			return;

		canShoot = false;

		CancelFiring();
	}
}
