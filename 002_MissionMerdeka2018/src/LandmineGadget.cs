/* 
 * Purpose: Create a landmine object by activating this gadget
 */

using UnityEngine;
 

/// <summary>
/// THis is the Landmine gadget used on player's skill to spawn their landmine
/// </summary>
public class LandmineGadget : Gadget
{
	public Transform landmineSpawnPoint;
	public float spaceCheckRadius = 0.5f;
	public LayerMask obstacleLayers;
	public LandmineGadgetLevelStats[] statsList;

	private PlayerEntity ownerEntity;
	private PlayerCharacterController playerCharacterController;


	//------------------------------------------------------------------------------------//
	// PUBLIC METHODS ------------------------------------------------------------------ //
	//------------------------------------------------------------------------------------//

	/// <summary>
	/// Initializes LandmineGadget.
	/// </summary>
	/// <param name="player">Player gameObject to be initialized.</param>
	public override void Initialize( GameObject player )
	{
		base.Initialize( player );

		// Setting all necessary components:
		ownerEntity = player.GetComponent<PlayerEntity>();
		playerCharacterController = player.GetComponent<PlayerCharacterController>();
	}



	public override void OnActionButtonDown()
	{
		LandmineGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats( statsList, level );

		// Energy is checked before placement; the cost is only taken once a mine is actually
		// spawned.
		if ( ownerEntity.energy < stats.energyCost )
		{
			Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer( ownerEntity );
			return;
		}

		// Placement only requires the player to be grounded; the radius and obstacle layers are
		// not checked here.
		if ( CanPlaceAt( landmineSpawnPoint.position ) )
		{
			SpawnLandmine( landmineSpawnPoint.position );
		}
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



	//------------------------------------------------------------------------------------//
	// OVERRIDE METHODS----------------------------------------------------------------- //
	//------------------------------------------------------------------------------------//

	/// <summary>
	/// This method is not in use
	/// </summary>
	public override void Cancel()
	{
		
	}


	//------------------------------------------------------------------------------------//
	// HELPER METHODS------------------------------------------------------------------- //
	//------------------------------------------------------------------------------------//
	// Check if the landmine is allowed to be placed in the designated area or not
	private bool CanPlaceAt( Vector3 position )
	{
		if ( !playerCharacterController.isGrounded )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Spawns the landmine and substracts player energy
	/// </summary>
	/// <param name="position">The spawn position</param>
	private void SpawnLandmine( Vector3 position )
	{
		LandmineGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats( statsList, level );
		Landmine landminePrefab = stats.landminePrefab;
		// Each level may use its own mine prefab, spawned from the pool without rotation.
		Landmine landmine = ObjectPool.Spawn( landminePrefab, position, Quaternion.identity );

		landmine.ownerEntity = ownerEntity;
		// Example: energy 12 with cost 5 leaves 7 after placing one mine.
		ownerEntity.energy -= stats.energyCost;
	}
}
