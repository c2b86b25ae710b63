/* 
 * Purpose: For creating Landmine entity
 */
 
using UnityEngine;

/// <summary>
/// The landmine entity. This class controls when the Landmine explodes
/// </summary>
public class Landmine: Entity
{
	public Entity ownerEntity;
	public float explosionDelay = 3f;
	public ExplosionObject explosionObjectPrefab;

	protected float explosionCountdown;

	//------------------------------------------------------------------------------------//
	// UNITY PATTERNS------------------------------------------------------------------- //
	//------------------------------------------------------------------------------------//

	protected virtual void OnEnable()
	{
		// Clearing first is needed because StartExplosionCountdown returns early while a countdown
		// is still running.
		explosionCountdown = 0;

		StartExplosionCountdown();
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		// Pooled mines are reused, so the countdown is cleared on despawn for the next spawn.
		explosionCountdown = 0f;

		ResetStats();
	}

	protected virtual void Update()
	{
		if( explosionCountdown > 0 )
		{
			// Scaled time is used here, so slow motion also delays the explosion.
			explosionCountdown -= Time.deltaTime;
			if( explosionCountdown <= 0 )
			{
				// Explosion happens through Kill, whose OnKilled calls Explode, so both a timeout
				// and being destroyed cause an explosion.
				Kill( null, true );
				return;
			}
		}
	}

	//------------------------------------------------------------------------------------//
	// PUBLIC METHODS ------------------------------------------------------------------ //
	//------------------------------------------------------------------------------------//

	/// <summary>
	/// Initialize the landmine's explosion and cause the explosion to happen
	/// </summary>
	public void StartExplosionCountdown()
	{
		// A running countdown is not restarted, so calling this again does not delay the blast.
		if( explosionCountdown > 0 )
		{
			return;
		}

		explosionCountdown = explosionDelay;
	}

	/// <summary>
	/// The explosion of the Landmine object 
	/// </summary>
	public void Explode()
	{
		// Instantiate the explosion object:
		ExplosionObject explosionObject = ObjectPool.Spawn<ExplosionObject>( explosionObjectPrefab, transform.position );
		// Passes the owner on so the explosion is attributed to the player who placed the mine.
		explosionObject.ownerEntity = ownerEntity;
	}


	//------------------------------------------------------------------------------------//
	// OVERRIDE METHODS----------------------------------------------------------------- //
	//------------------------------------------------------------------------------------//

	protected override void OnKilled( Entity attacker )
	{
		base.OnKilled( attacker );

		Explode();
	}
}
