/* 
 * Purpose: For activating shackles attack of Inu
 */

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This gadget is used for Inu's unique mechanism.
/// </summary>
public class ShacklesGadget : ChargeProjectileGadget
{
	/// <summary>
	/// Static, so it is shared by every Shackles gadget instance.
	/// </summary>
	public static bool targetHit; // For monitoring when the target is hitted. Used by animator component for transitioning purposes.
	public float firstProjectileDelay = 0.1f;
	public float secondProjectileDelay = 0.1f;
	public Transform firstProjectileSpawner;
	public Transform secondProjectileSpawner;

	private Projectile projectile;
	private Vector3 directionToTarget;
	private bool firstProjectileThrown;
	private bool isThrowing;
	private int projectileThrownAmount;

	/// <summary>
	/// Disabling mid-throw stops the coroutine, so movement and rotation are restored here.
	/// </summary>
	private void OnDisable()
	{
		isThrowing = false;
		playerCharacterController.canRotate = true;
		playerCharacterController.canMove = true;
	}

	/// <summary>
	/// Fires the projectile.
	/// </summary>
	/// <returns>The projectile.</returns>
	protected override Projectile FireProjectile()
	{

		// Reset ammo
		if ( projectileThrownAmount >= 2 )
		{
			projectileThrownAmount = 0;
			firstProjectileThrown = false;
		}

		projectileThrownAmount++;

		lastFiringTime = Time.time;

		ChargeProjectileGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats( statsList, level );
		Projectile prefab = stats.projectilePrefab;

		if ( !firstProjectileThrown )
		{
			// Energy is charged once per pair, on its first shot. Example: cost 5 and a full pair
			// leaves energy 5 lower.
			ownerEntity.energy -= stats.energyCost;
			firstProjectileThrown = true;
		}

		// ammo = 1 , mean the first projectile throw. ammo = 2, means the second projectile
		if ( projectileThrownAmount == 1 )
		{
			// The first shot leaves from the first spawner and the second from the second.
			projectile = ObjectPool.Spawn<Projectile>( prefab, firstProjectileSpawner.position );

			if ( fireEffectPrefab != null )
			{
				ObjectPool.Spawn<Transform>( fireEffectPrefab, firstProjectileSpawner.position + ( firstProjectileSpawner.rotation * firingEffectOffset ), Quaternion.identity );
			}
		}
		else
		{
			projectile = ObjectPool.Spawn<Projectile>( prefab, secondProjectileSpawner.position );

			if ( fireEffectPrefab != null )
			{
				ObjectPool.Spawn<Transform>( fireEffectPrefab, secondProjectileSpawner.position + ( secondProjectileSpawner.rotation * firingEffectOffset ), Quaternion.identity );
			}
		}

		Vector3 projectileVelocity = Vector3.zero;

		// moving to target position when cancel gadget is pressed
		if ( !startAiming && fireAtNearestTargetWhenNotAiming && playerActionController.equippedWeapon.nearestTarget != null )
		{
			if ( projectileThrownAmount == 1 )
			{
				directionToTarget = playerActionController.equippedWeapon.nearestTarget.position - firstProjectileSpawner.position;
			}
			else
			{
				directionToTarget = playerActionController.equippedWeapon.nearestTarget.position - secondProjectileSpawner.position;
			}
			// Direction is taken from the spawner that fired, so each of the two shots aims from
			// its own point.
			projectileVelocity = directionToTarget.normalized * projectile.velocity.magnitude;
		}
		else
		{
			projectileVelocity = transform.forward * projectile.velocity.magnitude;
		}

		projectile.velocity = projectileVelocity;
		projectile.transform.rotation = Quaternion.LookRotation( projectile.velocity );
		projectile.ownerEntity = ownerEntity;

		Shackles shackles = projectile as Shackles;

		if ( shackles != null )
		{
			List<Transform> targets = new List<Transform>();

			List<Transform> legalTargets = playerActionController.equippedWeapon.targetDetector.detectedTargets;
			foreach ( Transform target in legalTargets )
			{
				if ( target != playerActionController.equippedWeapon.nearestTarget )
				{
					targets.Add( target );
				}
			}
		}

		return projectile;
	}

	/// <summary>
	/// Calls when the action button is down.
	/// </summary>
	public override void OnActionButtonDown()
	{
		// Inu cannot activate even when the button is down. this is one of the animation requirement. because inu doesn't complete charging yet.
		if ( isThrowing )
		{
			return;
		}

		// The base press decides canShoot; movement is locked only once charging has really
		// started.
		base.OnActionButtonDown();

		if ( canShoot )
		{
			playerCharacterController.canMove = false;
		}
	}

	/// <summary>
	/// Called when the action button is pressed.
	/// </summary>
	public override void OnActionButtonPressed()
	{
		
		// Inu cannot activate even when the button is pressed. this is one of the animation requirement. because inu doesn't complete charging yet.
		if ( isThrowing )
		{
			return;
		}

		base.OnActionButtonPressed();


	}

	/// <summary>
	/// Called when the action button is up.
	/// </summary>
	public override void OnActionButtonUp()
	{
		
		if ( canShoot )
		{
			// Inu cannot activate even when the button is up. this is one of the animation requirement. because inu doesn't complete charging yet.
			if ( isThrowing )
			{
				return;
			}

			// Cancel runs right after starting the coroutine, so the throw continues after
			// charging state is cleared.
			StartCoroutine( DelayFireProjectile() );
			playerAnimatorController.ChargeProjectileAttack_Unleash();
			Cancel();
		}
	}

	/// <summary>
	/// Cancel when button is cancel.
	/// </summary>
	public override void Cancel()
	{
		
		if ( !canShoot )
		{
			return;
		}

		canShoot = false;
		startAiming = false;
		chargeEffect.SetActive( false );
		aimLine.gameObject.SetActive( false );

		playerAnimatorController.ChargeProjectileAttack_Cancel();

		if ( originalPlayerFaceRotationSpeed != null )
		{
			playerCharacterController.faceRotationSpeed = originalPlayerFaceRotationSpeed.Value;
			originalPlayerFaceRotationSpeed = null;
		}

		if ( MainCameraController.instance != null )
		{
			MainCameraController.instance.targetOffset = MainCameraController.instance.defaultTargetOffset;
		}
	}

	// coroutine to delay the firing process
	IEnumerator DelayFireProjectile()
	{
		if ( isThrowing )
		{
			yield return null;
		}

		targetHit = false;                                          // for animation, set false since we already throwing the object

		// Rotation is locked so the two shots fired over the delays share one facing.
		playerCharacterController.canRotate = false;                // to block any rotation, since we use rotation in our delay fireProjectile method

		// Blocks new presses until both shots are done.
		isThrowing = true;                                          // used to check. because the inu can't throw during the throwing process

		yield return new WaitForSeconds( firstProjectileDelay );       // delay before it fire

		FireProjectile();                                           // first throw

		yield return new WaitForSeconds( secondProjectileDelay );      // delay before it fire

		FireProjectile();                                           // second throw

		playerCharacterController.canRotate = true;                 // set true once all is finish

		// Movement locked on press is only restored after the second shot.
		playerCharacterController.canMove = true;

		isThrowing = false;                                         // set False once all is finish.

	}
}
