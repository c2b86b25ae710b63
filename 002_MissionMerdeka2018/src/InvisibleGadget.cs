/* 
 * Class description:  Activates the character to look transparent together with its assigned equipments. Method is called when button is pressed
 */


using UnityEngine;

/// <summary>
/// Toggled invisibility that drains energy each frame while active and cancels itself when energy
/// runs out.
/// </summary>
public class InvisibleGadget: Gadget {
	public PlayerEntity playerEntity;
	private Collider playerCollider;
	private InvisibleRenderer[] invisibleRenderers;
	public InvisibleGadgetLevelStats[] statsList;
	/// <summary>
	/// Energy needed to switch on; once on, the gadget keeps running until energy reaches zero.
	/// </summary>
	public float minActivationEnergy = 2f;

	private bool isActivated;

	/// <summary>
	/// Initializes InvisibleGadget.
	/// </summary>
	/// <param name="player">Player gameObject to be initialized.</param>
	public override void Initialize( GameObject player )
	{
		base.Initialize( player );

		// Setting all necessary components:
		playerEntity = player.GetComponent<PlayerEntity>();
		playerCollider = player.GetComponent<Collider>();
		// Removing before adding keeps a single subscription if Initialize is called more than
		// once.
		playerEntity.playerCostumeController.PlayerModelSetEvent -= OnPlayerModelSet;
		playerEntity.playerCostumeController.PlayerModelSetEvent += OnPlayerModelSet;

		FindInvisibleRenderers();
	}

	/// <summary>
	/// A new costume model means new renderers, so the cached list is rebuilt.
	/// </summary>
	private void OnPlayerModelSet( PlayerModel playerModel )
	{
		FindInvisibleRenderers();
	}

	private void FindInvisibleRenderers()
	{
		PlayerModel playerModel = playerEntity.playerCostumeController.selectedPlayerModel;
		if( playerModel != null )
		{
			// Only renderers under the model selected at the time are cached; a null model leaves
			// the previous list in place.
			invisibleRenderers = playerModel.GetComponentsInChildren<InvisibleRenderer>();
		}
	}

	private void Update()
	{
		// Consume energy while active:
		if( isActivated )
		{
			InvisibleGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats( statsList, level );
			// Unscaled time keeps the drain rate steady even while the time scale is slowed.
			// Example: rate 4 for 0.5 s real time costs 2 energy.
			playerEntity.energy -= stats.energyConsumptionRate * Time.unscaledDeltaTime;
			if( playerEntity.energy <= 0 )
			{
				Cancel();
			}

			// Add game stats
			GameDataManager.gameData.gameStatistics.usageTime_Camofur += Time.unscaledDeltaTime;
		}
	}

	/// <summary>
	/// This method is called when action button is hold down.
	/// </summary>
	public override void OnActionButtonDown()
	{
		// The button toggles the state: a press while active turns it off with no energy check.
		if( !isActivated)
		{
			if( playerEntity.energy < minActivationEnergy)
			{
				Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer( playerEntity );
				return;
			}

			ToggleActive( true );
		}
		else
		{
			ToggleActive( false );
		}
	}

	/// <summary>
	/// This method is called when action button is pressed.
	/// </summary>
	public override void OnActionButtonPressed()
	{
		
	}

	/// <summary>
	/// This method is called when action button is up.
	/// </summary>
	public override void OnActionButtonUp()
	{

	}



	//------------------------------------------------------------------------------------//
	// OVERRIDE METHODS----------------------------------------------------------------- //
	//------------------------------------------------------------------------------------//

	/// <summary>
	/// Cancels the invisibility if it is active
	/// </summary>
	public override void Cancel()
	{
		if( isActivated )
		{
			ToggleActive( false );
		}
	}

	public void ToggleActive( bool isActivated )
	{
		this.isActivated = isActivated;
		playerEntity.invisible = isActivated;

		if( !isActivated )
		{
			// Leaving invisibility detaches the player from any carrier it is riding.
			ObjectCarrierPassenger[] carrierPassengers = playerEntity.GetComponents<ObjectCarrierPassenger>();
			if( carrierPassengers != null )
			{
				foreach( ObjectCarrierPassenger carrierPassenger in carrierPassengers )
				{
					carrierPassenger.RemoveFromCarrier();
				}
			}

			// Reset player collider to avoid bugs:
			playerCollider.enabled = false;
			// Turning the collider off and on again makes the physics engine recompute its
			// contacts.
			playerCollider.enabled = true;
		}

		// Toggle visibility value of all renderers
		if( invisibleRenderers != null && invisibleRenderers.Length > 0 )
		{
			for( int i = 0; i < invisibleRenderers.Length; i++ )
			{
				// The same flag is applied to every cached renderer, so all of them stay in step.
				invisibleRenderers[ i ].invisible = isActivated;
			}
		}

		// Set FX
		if( GameUIManager.instance != null && GameUIManager.instance.invisibleViewController != null )
		{
			GameUIManager.instance.invisibleViewController.ToggleActive( isActivated );
		}

		// Send message used gadget:
		if(isActivated)
			Messenger.Broadcast<GadgetId>("UseGadget", this.gadgetId);
	}
}
