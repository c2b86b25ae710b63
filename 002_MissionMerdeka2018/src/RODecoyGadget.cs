/*
 * Lets the player send a robot companion to a chosen ground spot as a decoy. A valid button press
 * records the time and the current face rotation speed. Holding past a threshold spawns an aiming
 * circle, stops movement, slows turning and points the camera at the circle. Releasing over ground
 * spends energy, spawns a decoy target for the companion and schedules decoy mode to end. Release
 * always ends in Cancel, which restores movement, rotation speed and camera. Initialize must run
 * before any button handler.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class RODecoyGadget : Gadget
{
	public PlayerEntity          ownerEntity;                   
	public PlayerCharacterController        playerCharacterController;     
	public PlayerActionController playerActionController;
	public PlayerAnimatorController_Khai		playerAnimatorController;		
	public GameObject     aimingCirclePrefab;            
	public ROWeapon ownerWeapon;
	public Transform firingPoint;
	public GameObject chargeEffect;
	public Transform fireEffectPrefab;		
	public Vector3 firingEffectOffset;
	public GameObject decoyTargetPrefab;

	private ROCompanionBehaviour ROCompanion;		
	private AimingCircle aimingCircle;
	/// <summary>
	/// Acts as the "charge in progress" flag: a valid press sets it, only Cancel clears it, and it
	/// gates the Pressed, Up and Cancel handlers.
	/// </summary>
	private bool canShoot;
	private float buttonDownTime;
	/// <summary>
	/// Nullable so Cancel restores the speed only when a valid press saved it, then clears it so
	/// the restore happens once.
	/// </summary>
	private float? originalPlayerFaceRotationSpeed;
	public float raycastDistance = 100f;
	public float buttonHoldDownDurationToStartAiming = 0.2f;
	public float playerFaceRotationSpeedWhileAiming = 1;
	public float cameraLookForwardDistance = 3;
	public float cameraLookAheadSpeed = 10;
	public float energyCost = 3;
	public LayerMask targetLayers = ~0;

	public float stayAtTargetDuration = 5f;

	bool isDecoyActive {  get { return ROCompanion.isDecoyActive; } }

	public override void Initialize(GameObject player)
	{
		base.Initialize(player);
		ownerEntity = player.GetComponent<PlayerEntity>();
		playerCharacterController = player.GetComponent<PlayerCharacterController>();
		playerActionController = player.GetComponent<PlayerActionController>();
		playerAnimatorController = playerCharacterController.playerAnimatorController as PlayerAnimatorController_Khai;
		// The cast throws if the equipped weapon is not a ROWeapon; the companion is read from it
		// once, here.
		ownerWeapon = (ROWeapon)playerActionController.equippedWeapon;
		ROCompanion = ownerWeapon.ROCompanion;
	}

	public override void OnActionButtonDown()
	{

		if (isDecoyActive) return;

		// A second press during a charge is ignored, so buttonDownTime and the saved rotation
		// speed are not overwritten.
		if (canShoot) {

			return;

		}

		canShoot = true;

		// Energy is only checked here; it is deducted on release, in ActivateDecoy.
		if ( ownerEntity.energy < energyCost )
		{
			Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer( ownerEntity );
			canShoot = false;
		}
		else if ( !playerCharacterController.isGrounded )
		{
			canShoot = false;
		}
		else if( playerActionController.HasInteraction() )
		{
			canShoot = false;
		}
		else if ( ROCompanion != null && ROCompanion.isAttacking )
		{
			canShoot = false;
		}

		// Remember the button press; aiming starts after holding for a duration:
		if (canShoot)
		{
			// Real time, so a changed Time.timeScale does not stretch the hold threshold.
			buttonDownTime = Time.realtimeSinceStartup;
			originalPlayerFaceRotationSpeed = playerCharacterController.faceRotationSpeed;

		}
	}

	public override void OnActionButtonPressed()
	{

		if (!canShoot)
		{
			return;
		}

		if (!playerCharacterController.isGrounded)
		{
			ROCompanion.SwitchCompanionMode(true);
			Cancel();
			return;
		}

		if( playerActionController.HasInteraction() )
		{
			Cancel();
			return;
		}


		// Example: button down at 10.00 s and a held frame at 10.25 s give 0.25 > 0.2, so aiming
		// begins. Later frames reuse the existing circle.
		if (Time.realtimeSinceStartup - buttonDownTime > buttonHoldDownDurationToStartAiming)
		{
			// We hold the button for sometime before we start aiming mode:
			ActivateAimingCircle();

			chargeEffect.SetActive(true);
			playerCharacterController.canMove = false;
			playerCharacterController.faceRotationSpeed = playerFaceRotationSpeedWhileAiming;
			if (aimingCircle != null)
			{
				MainCameraController.instance.target = aimingCircle.transform;
			}




		}
	}

	public override void OnActionButtonUp()
	{

		// A short tap never spawns a circle, so it only cancels.
		if (canShoot && aimingCircle != null && aimingCircle.IsGrounded)
		{


			ActivateDecoy();
			
			ShowFireEffect();

			playerAnimatorController.CommandRO();
			aimingCircle.isActivated = false;

			// Also called after firing, to restore movement, rotation speed and camera.
			Cancel();
		}
		else
		{
			Cancel();
		}
		
	}

	public override void Cancel()
	{
		if (!canShoot)
		{
			return;
		}

		chargeEffect.SetActive(false);

		canShoot = false;
		playerCharacterController.canMove = true;
		if (originalPlayerFaceRotationSpeed != null)
		{
			playerCharacterController.faceRotationSpeed = originalPlayerFaceRotationSpeed.Value;
			originalPlayerFaceRotationSpeed = null;
		}
		if ( MainCameraController.instance != null )
		{
			MainCameraController.instance.target = ownerEntity.transform;
		}

		if (aimingCircle != null)
		{
			aimingCircle.Deactivate();
			aimingCircle = null;
		}
	}

	// when player hold the button, this method will be called to set aiming circle into position
	void ActivateAimingCircle()
	{
		if (aimingCircle == null)
		{
			// The prefab's own position is used as an offset from this gadget's position.
			Vector3 position = transform.position + aimingCirclePrefab.transform.position;
			GameObject aimingCircleObject = ObjectPool.Spawn(aimingCirclePrefab, position);
			aimingCircle = aimingCircleObject.GetComponent<AimingCircle>();
			aimingCircle.Initialize(transform.forward);

		}
	}

	// this method will be called when the player finish using the decoy ability
	void ActivateDecoy()
	{
		ownerEntity.energy -= energyCost;
		if (ROCompanion != null)
		{
			GameObject aimingCircleObject = ObjectPool.Spawn(decoyTargetPrefab, aimingCircle.transform.position);
			ROCompanion.ActivatingDecoyMode(ownerWeapon, aimingCircleObject.transform);
			// Decoy mode ends through this coroutine, not through Cancel.
			StartCoroutine(DeactivateDecoyMode(stayAtTargetDuration));
		}
	}

	// used to put time on deactivation time of decoy. it will stop R.O. from returning for some seconds
	public IEnumerator DeactivateDecoyMode(float duration)
	{
		// WaitForSeconds counts scaled time, so a lowered Time.timeScale lengthens the decoy's
		// stay.
		yield return new WaitForSeconds(duration);
		ROCompanion.DeactivateDecoyMode();
	}

	void ShowFireEffect()
	{
		if ( fireEffectPrefab != null )
		{
			Transform tempTransform = ObjectPool.Spawn<Transform>( fireEffectPrefab, ROCompanion.robot.transform.position + firingEffectOffset, Quaternion.identity );
			// Parented to the robot so the effect moves with it.
			tempTransform.SetParent( ROCompanion.robot.transform );
		}
	}
}
