/*
 * Player weapon that aims along an aim line while the button is held and fires one projectile on
 * release, charged if held past chargeDuration. Holding past the start threshold freezes movement,
 * slows turning, shows the aim line and pushes the camera ahead; Cancel undoes all of this and
 * runs after every release. Firing runs as a coroutine guarded by isShooting, which blocks input
 * until a normal shot's attackInterval has passed. It reads the same stats type as the slingshot
 * but always fires one charged projectile.
 */
using System.Collections;
using UnityEngine;

public class SniperWeapon:PlayerWeapon
{
	public PlayerAnimatorController_Roza playerAnimatorController;
	public PlayerCharacterController playerCharacterController;

	public float minFiringDistance = 1;
	public bool aimNearestTargetInstantly;
	public SlingshotWeaponLevelStats[] statsList;
	public ParticleSystem chargeEffect;
	public ParticleSystem secondaryChargeEffect;
	public float buttonHoldDownDurationToStartCharging = 0.2f;
	public float chargeDuration = 0.5f;
	public Transform chargeCompletedEffectPrefab;
	public Transform firingPoint;
	public AimLine aimLine;
	public VerticalEnemyDetector verticalEnemyDetector;
	public float attackInterval = 0.2f;
	public float playerFaceRotationSpeedWhileAiming = 1;
	public float cameraLookForwardDistanceCoefficient = 3;
	public float cameraLookAheadSpeed = 10;

	public bool isShooting;
	private bool isCharging;
	private bool isChargeCompleted;
	private float buttonDownTime;
	/// <summary>
	/// Holds the face rotation speed saved when charging starts; null means there is nothing to
	/// restore.
	/// </summary>
	private float? originalPlayerFaceRotationSpeed;
	private AudioSource chargeEffectSound;
	private AudioSource secondaryChargeEffectSound;

	void Start ()
	{
		chargeEffectSound = chargeEffect.GetComponent<AudioSource> ();
		secondaryChargeEffectSound = secondaryChargeEffect.GetComponent<AudioSource> ();
		if (chargeEffectSound != null)
			chargeEffectSound.Stop ();
		if (secondaryChargeEffectSound != null)
			secondaryChargeEffectSound.Stop ();
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		// Clears the busy flag so a Shoot coroutine cut short, for example by deactivating the
		// object, cannot leave input blocked.
		isShooting = false;
	}
		
	public override void Initialize (GameObject ownerEntityObject)
	{
		base.Initialize (ownerEntityObject);
		if (ownerEntity != null && ownerEntity is PlayerEntity) {
			this.playerAnimatorController = ((PlayerEntity)ownerEntity).playerAnimatorController as PlayerAnimatorController_Roza;
			playerCharacterController = ((PlayerEntity)ownerEntity).playerCharacterController;
		}
	}

	public override void OnActionButtonDown ()
	{
		buttonDownTime = Time.time;
	}

	public override void OnActionButtonPressed ()
	{
		if (isShooting)
			return;
		
		if (!isCharging) {
			if (Time.time - buttonDownTime > buttonHoldDownDurationToStartCharging)
				StartCharging (nearestTarget);
		} else if (!isChargeCompleted && Time.time - buttonDownTime > chargeDuration) {
			isChargeCompleted = true;
			OnChargeCompleted ();
		}
		if (isCharging) {
			if (!aimLine.gameObject.activeSelf)
				aimLine.gameObject.SetActive (true);
			// Moves the camera offset part of the way toward forward times detectedDistance /
			// cameraLookForwardDistanceCoefficient. A distance of 12 with coefficient 3 targets
			// (0, 0, 4), and speed 10 on a 0.016 s unscaled frame closes 16% of the gap regardless
			// of time scale.
			aimLine.UpdateAimLine ();
			// Look Ahead
			MainCameraController.instance.targetOffset = Vector3.Lerp (MainCameraController.instance.targetOffset, Vector3.forward * (aimLine.detectedDistance / cameraLookForwardDistanceCoefficient), cameraLookAheadSpeed * Time.unscaledDeltaTime);
		}
	}

	public override void OnActionButtonUp ()
	{
		if (isShooting)
			return;
		
		// StartCoroutine runs Shoot up to its first yield before returning, so Shoot reads
		// isChargeCompleted before Cancel clears it.
		StartCoroutine (Shoot (nearestTarget));

		Cancel ();
	}

	public IEnumerator Shoot (Transform target)
	{
		isShooting = true;
		Vector3 targetPosition = new Vector3 ();
		Vector3 firePosition = firingPoint.position + transform.forward * minFiringDistance;
		// An uncharged shot aims at the nearest target, and a charged shot aims only at the
		// vertical detector's target; otherwise it fires straight ahead. The fire point starts at
		// firingPoint, but its direction is taken from the weapon's own position.
		if (target != null && !isChargeCompleted) {
			targetPosition = target.position;
			firePosition = firingPoint.position + (targetPosition - transform.position).normalized * minFiringDistance;
		} else if (isChargeCompleted && verticalEnemyDetector.target != null) {
			targetPosition = verticalEnemyDetector.target.position;
			firePosition = firingPoint.position + (targetPosition - transform.position).normalized * minFiringDistance;
		} else
			targetPosition = firePosition + transform.forward;
		playerAnimatorController.SetAimTargetForShooting (targetPosition, firePosition, transform.forward);
		playerAnimatorController.Shoot ();
		SlingshotWeaponLevelStats stats = LevelStatsUtility.GetCurrentStats (statsList, level);

		if (isChargeCompleted) {
			Projectile projectilePrefab = stats.chargeProjectilePrefab;
			Projectile projectile = ObjectPool.Spawn (projectilePrefab, firePosition);
			projectile.ownerEntity = ownerEntity;
			Vector3 directionToTarget = (targetPosition - firePosition).normalized;
			projectile.velocity = directionToTarget * projectile.velocity.magnitude;
			projectile.transform.rotation = Quaternion.LookRotation (directionToTarget);
			if (stats.chargeProjectileFireEffectPrefab != null)
				ObjectPool.Spawn (stats.chargeProjectileFireEffectPrefab, firePosition, Quaternion.identity);
		} else {
			Projectile projectilePrefab = stats.normalProjectilePrefab;
			Projectile projectile = ObjectPool.Spawn (projectilePrefab, firePosition);
			projectile.ownerEntity = ownerEntity;
			Vector3 directionToTarget = (targetPosition - firePosition).normalized;
			projectile.velocity = directionToTarget * projectile.velocity.magnitude;
			projectile.transform.rotation = Quaternion.LookRotation (directionToTarget);
			if (stats.normalProjectileFireEffectPrefab != null)
				ObjectPool.Spawn (stats.normalProjectileFireEffectPrefab, firePosition, Quaternion.identity);
			// Only normal shots wait attackInterval before clearing isShooting; a charged shot
			// clears it in the same frame.
			yield return new WaitForSeconds (attackInterval);
		}
		isShooting = false;

		yield return null;
	}

	void StartCharging (Transform target)
	{
		isCharging = true;
		isChargeCompleted = false;
		// Saved before being overwritten so Cancel can restore the player's usual turn speed.
		originalPlayerFaceRotationSpeed = playerCharacterController.faceRotationSpeed;
		playerCharacterController.canMove = false;
		playerCharacterController.faceRotationSpeed = playerFaceRotationSpeedWhileAiming;
		aimLine.gameObject.SetActive (true);
		aimLine.shouldDetectDistance = true;
		aimLine.UpdateAimLine ();
		// Look Ahead
		MainCameraController.instance.targetOffset = Vector3.Lerp (MainCameraController.instance.targetOffset, Vector3.forward * (aimLine.detectedDistance / cameraLookForwardDistanceCoefficient), cameraLookAheadSpeed * Time.unscaledDeltaTime);
		if (aimNearestTargetInstantly)
			AimNearestTarget (target);
		chargeEffect.Play (true);
		if (chargeEffectSound != null)
			chargeEffectSound.Play ();
	}

	void CancelCharging ()
	{
		isCharging = false;
		isChargeCompleted = false;
		chargeEffect.Stop ();
		secondaryChargeEffect.Stop ();
		if (chargeEffectSound != null)
			chargeEffectSound.Stop ();
		if (secondaryChargeEffectSound != null)
			secondaryChargeEffectSound.Stop ();
	}

	public override void Cancel ()
	{
		CancelCharging ();
		aimLine.shouldDetectDistance = false;
		aimLine.gameObject.SetActive (false);
		playerCharacterController.canMove = true;
		// Restores only once and then clears the saved value. A Cancel without prior charging, as
		// after a quick tap, leaves turn speed alone but still re-enables movement and resets the
		// camera.
		if (originalPlayerFaceRotationSpeed != null) {
			playerCharacterController.faceRotationSpeed = originalPlayerFaceRotationSpeed.Value;
			originalPlayerFaceRotationSpeed = null;
		}
		if (MainCameraController.instance != null)
			MainCameraController.instance.targetOffset = MainCameraController.instance.defaultTargetOffset;
	}

	void OnChargeCompleted ()
	{
		if (chargeCompletedEffectPrefab != null)
			ObjectPool.Spawn (chargeCompletedEffectPrefab, transform.position, Quaternion.identity);
		secondaryChargeEffect.Play (true);
		if (secondaryChargeEffectSound != null)
			secondaryChargeEffectSound.Play ();
		if (chargeEffectSound != null)
			chargeEffectSound.Stop ();
	}

	void AimNearestTarget (Transform target)
	{
		if (target != null) {
			Vector3 direction = target.position - playerCharacterController.transform.position;
			// Flattening y keeps the character turning only around the vertical axis.
			direction.y = 0;
			playerCharacterController.LookAtDirection (direction);
		}
	}
}
