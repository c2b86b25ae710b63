/* 
 * Purpose: Spawns an object when triggered 
 */

using UnityEngine;


/// <summary>
/// This class make player fire projectile continuously when the button is hold down
/// </summary>
public class ProjectileGadget : Gadget
{
	/// <summary>
	/// Fires one projectile per press at most once per firing interval, charging energy for each
	/// shot.
	/// </summary>
	public PlayerEntity                     ownerEntity;
	public PlayerCharacterController        playerCharacterController;                      // Player Character Controller component
	public PlayerActionController            playerActionController;                           // Player Action Controller component to keep track of equipped weapon
	public PlayerAnimatorController playerAnimatorController;

	public float firingInterval = 0.1f;
	public Vector3 firingPositionOffset;
	public Transform fireEffectPrefab;
	public Vector3 firingEffectOffset;
	public bool canShootWhenGroundedOnly;
	public bool autoAimNearestTarget = true;
	public ProjectileGadgetLevelStats[] statsList;

	private float lastFiringTime;

	/// <summary>
	/// Initializes ProjectileGadget.
	/// </summary>
	/// <param name="player">Player gameObject to be initialized.</param>
	public override void Initialize( GameObject player )
	{
		base.Initialize( player );

		// Setting all necessary components:
		ownerEntity = player.GetComponent<PlayerEntity>();
		playerCharacterController = player.GetComponent<PlayerCharacterController>();
		playerActionController = player.GetComponent<PlayerActionController>();
		playerAnimatorController = playerCharacterController.playerAnimatorController as PlayerAnimatorController;
	}

	public override void OnActionButtonDown()
	{
		ProjectileGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats( statsList, level );

		bool canShoot = true;

		// Time between bullets
		if ( Time.time < lastFiringTime + firingInterval )
		{
			canShoot = false;
		}
		else if ( ownerEntity.energy < stats.energyCost )
		{
			Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer( ownerEntity );
			canShoot = false;
		}
		else if ( canShootWhenGroundedOnly && !playerCharacterController.isGrounded )
		{
			canShoot = false;
		}
		else if( playerActionController.HasInteraction() )
		{
			canShoot = false;
		}

		if ( canShoot )
		{
			FireProjectile();
		}
	}

	protected virtual Projectile FireProjectile()
	{
		// The shot time is recorded before spawning so subclasses that call this also respect the
		// interval.
		lastFiringTime = Time.time;

		// Reduce energy
		ProjectileGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats( statsList, level );
		ownerEntity.energy -= stats.energyCost;

		Projectile prefab = stats.projectilePrefab;
		Vector3 firingDirection = transform.forward;
		Vector3 firingPosition = transform.position + ( transform.rotation * firingPositionOffset );

		// Try to set firing direction to nearest target:
		if ( autoAimNearestTarget )
		{
			Transform nearestTarget = playerActionController.equippedWeapon.nearestTarget;
			if ( nearestTarget != null )
			{
				Vector3 targetDirection = nearestTarget.position - transform.position;
				// The muzzle offset is turned toward the target so the shot leaves from the side
				// facing it.
				firingPosition = transform.position + ( Quaternion.LookRotation( targetDirection ) * firingPositionOffset );
				// Aim is taken from the muzzle, not the player centre, so the shot heads straight
				// at the target.
				firingDirection = ( nearestTarget.position - firingPosition ).normalized;
			}
		}

		Projectile projectile = ObjectPool.Spawn<Projectile>( prefab, firingPosition );
		// The prefab's speed is kept and only its direction is replaced.
		projectile.velocity = firingDirection * projectile.velocity.magnitude;
		projectile.transform.LookAt( projectile.transform.position + projectile.velocity );
		projectile.ownerEntity = ownerEntity;

		// Spawn fire effect if defined as well
		if ( fireEffectPrefab != null )
		{
			ObjectPool.Spawn<Transform>( fireEffectPrefab, projectile.transform.position + ( projectile.transform.rotation * firingEffectOffset ), Quaternion.identity );
		}

		return projectile;
	}

	/// <summary>
	/// This method is not in use
	/// </summary>
	public override void OnActionButtonPressed()
	{

	}

	/// <summary>
	/// This method is not in use
	/// </summary>
	public override void OnActionButtonUp()
	{

	}

	/// <summary>
	/// This method is not in use
	/// </summary>
	public override void Cancel()
	{
		
	}
}
