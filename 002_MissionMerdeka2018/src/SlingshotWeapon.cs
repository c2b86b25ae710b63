/*
 * Player weapon that fires a single projectile on release, or a fan of charged projectiles if the
 * button was held long enough. Button down records a timestamp, and repeated pressed calls first
 * start charging and then mark the charge complete, both measured from that timestamp. Button up
 * fires and resets the charge state. Projectile prefabs, effects and the fan size come from the
 * stats entry for the weapon's current level.
 */
using UnityEngine;

public class SlingshotWeapon:PlayerWeapon
{
	public PlayerAnimatorController_Alicia playerAnimatorController;

	public float minFiringDistance = 1;
	public SlingshotWeaponLevelStats[] statsList;
	public ParticleSystem chargeEffect;
	public ParticleSystem secondaryChargeEffect;
	public float buttonHoldDownDurationToStartCharging = 0.2f;
	public float chargeDuration = 0.5f;
	public Transform chargeCompletedEffectPrefab;
	public Transform firingPoint;
	public float chargeProjectileAngleInterval = 20;

	private bool isCharging;
	private bool isChargeCompleted;
	private float buttonDownTime;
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
		
	public override void Initialize (GameObject ownerEntityObject)
	{
		base.Initialize (ownerEntityObject);
		// The as cast leaves the field null when the owner's animator controller is of another
		// type; non-player owners keep the assigned value.
		if (ownerEntity != null && ownerEntity is PlayerEntity)
			playerAnimatorController = ((PlayerEntity)ownerEntity).playerAnimatorController as PlayerAnimatorController_Alicia;
	}

	public override void OnActionButtonDown ()
	{
		buttonDownTime = Time.time;
	}

	public override void OnActionButtonPressed ()
	{
		if (!isCharging) {
			// Both thresholds are measured from button down, so with 0.2 and 0.5 a press at t=10
			// starts charging after t=10.2 and completes after t=10.5.
			if (Time.time - buttonDownTime > buttonHoldDownDurationToStartCharging)
				StartCharging ();
		} else if (!isChargeCompleted && Time.time - buttonDownTime > chargeDuration) {
			isChargeCompleted = true;
			OnChargeCompleted ();
		}
	}

	public override void OnActionButtonUp ()
	{
		// Shoot must run before CancelCharging, since it reads isChargeCompleted to choose the
		// charged shot and the cancel clears it.
		Shoot (nearestTarget);

		CancelCharging ();
	}

	public override void Cancel ()
	{
		CancelCharging ();
	}

	public void Shoot (Transform target)
	{
		Vector3 targetPosition = new Vector3 ();
		// The fire point is minFiringDistance ahead along the weapon's forward, or that distance
		// toward the target when there is one. With no target, the aim point is one unit further
		// along forward.
		Vector3 firePosition = transform.position + transform.forward * minFiringDistance;
		if (target != null) {
			targetPosition = target.position;
			firePosition = transform.position + (targetPosition - transform.position).normalized * minFiringDistance;
		} else
			targetPosition = firePosition + transform.forward;
		SlingshotWeaponLevelStats stats = LevelStatsUtility.GetCurrentStats (statsList, level);
		if (isChargeCompleted) {
			Projectile projectilePrefab = stats.chargeProjectilePrefab;
			for (int i = 0; i < stats.chargeProjectileCount; i++) {
				Projectile projectile = ObjectPool.Spawn (projectilePrefab, firePosition);
				projectile.ownerEntity = ownerEntity;
				Vector3 directionToTarget = (targetPosition - firePosition).normalized;
				// Spreads the shots evenly about the vertical axis. With 3 projectiles and a 20
				// degree interval, min is -20 and the angles are -20, 0 and 20; a single
				// projectile gets angle 0.
				float min = -(chargeProjectileAngleInterval / 2) * (stats.chargeProjectileCount - 1);
				float newAngle = min + i * chargeProjectileAngleInterval;
				directionToTarget = Quaternion.Euler (0, newAngle, 0) * directionToTarget;
				// Keeps the spawned projectile's speed and only replaces its direction.
				projectile.velocity = directionToTarget * projectile.velocity.magnitude;
				projectile.transform.rotation = Quaternion.LookRotation (directionToTarget);
			}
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
		}

		playerAnimatorController.SetAimTargetForShooting (targetPosition, firePosition, transform.forward);
		playerAnimatorController.Shoot ();
	}

	void StartCharging ()
	{
		isCharging = true;
		isChargeCompleted = false;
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

	void OnChargeCompleted ()
	{
		if (chargeCompletedEffectPrefab != null)
			ObjectPool.Spawn (chargeCompletedEffectPrefab, transform.position, Quaternion.identity);
		// The primary charge particles keep playing; only its sound is swapped for the secondary
		// one.
		secondaryChargeEffect.Play (true);
		if (secondaryChargeEffectSound != null)
			secondaryChargeEffectSound.Play ();
		if (chargeEffectSound != null)
			chargeEffectSound.Stop ();
	}
}
