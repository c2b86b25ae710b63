/* 
 * Class description:  Controls the player's ability to activate slow motion mode of all objects besides this player and its assigned equipments.
 */

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class control the gadget used on player's skill to make slow motion
/// </summary>
public class IrisGadget : Gadget
{
	// Player entity component
	public PlayerEntity playerEntity;

	// Player CharacterController component
	public PlayerCharacterController playerCharacterController;

	public IrisGadgetLevelStats[] statsList;
	/// <summary>
	/// Global time scale used while active. Example: 0.3 means one real second passes as 0.3
	/// seconds of game time.
	/// </summary>
	public float slowDownTimeScale = 0.3f;
	public float minActivationEnergy = 2f;

	// Singleton instance
	public static IrisGadget instance { get; private set; }
	public bool isActivated { get; private set; }


	//------------------------------------------------------------------------------------//
	// UNITY FUNCTIONS------------------------------------------------------------------ //
	//------------------------------------------------------------------------------------//

	protected override void Awake()
	{
		base.Awake();

		// The most recently woken instance becomes the static one, so only one Iris gadget should
		// exist at a time.
		instance = this;
	}

	/// <summary>
	/// Initializes IrisGadget.
	/// </summary>
	/// <param name="player">Player gameObject to be initialized.</param>
	public override void Initialize( GameObject player )
	{
		base.Initialize( player );

		// Setting all necessary components:
		playerEntity = player.GetComponent<PlayerEntity>();
		playerCharacterController = player.GetComponent<PlayerCharacterController>();
	}

	/// <summary>
	/// Consumes energy when slowing down is being activated. Slowing down is cancelled when the energy amount is below 0
	/// </summary>
	private void Update()
	{
		if( isActivated )
		{
			IrisGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats( statsList, level );
			// Unscaled time is needed here because the gadget itself slows scaled time; scaled
			// delta would lower the drain to 0.3 of its rate.
			playerEntity.energy -= stats.energyConsumptionRate * Time.unscaledDeltaTime;
			if( playerEntity.energy <= 0 )
			{
				Cancel();
			}

			// Add game stats
			GameDataManager.gameData.gameStatistics.usageTime_IRIS += Time.unscaledDeltaTime;
		}
	}



	//------------------------------------------------------------------------------------//
	// PUBLIC METHODS ------------------------------------------------------------------ //
	//------------------------------------------------------------------------------------//

	public override void OnActionButtonDown()
	{
		// The button toggles: a press while active turns it off with no energy check.
		if(!isActivated)
		{
			if( playerEntity.energy < minActivationEnergy )
			{
				Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer( playerEntity );
				return;
			}

			ToggleActive( true );
		}
		else
		{
			ToggleActive( false);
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
	/// Cancels the slow down if it is active
	/// </summary>
	public override void Cancel()
	{
		if( isActivated )
		{
			ToggleActive( false );
		}
	}

	/// <summary>
	/// Toggles slowing down and FX
	/// </summary>
	/// <param name="isActivated">If set to <c>true</c> is activated.</param>
	public void ToggleActive( bool isActivated )
	{
		this.isActivated = isActivated;
		ToggleSlowDown( isActivated );

		// Set FX
		if( GameUIManager.instance != null && GameUIManager.instance.irisViewController != null )
		{
			GameUIManager.instance.irisViewController.ToggleActive( isActivated );
		}

		// Send message used gadget:
		if( isActivated)
			Messenger.Broadcast<GadgetId>("UseGadget", this.gadgetId);
	}

	/// <summary>
	/// Toggles slow down
	/// </summary>
	/// <param name="slowDown">If set to <c>true</c> slow down.</param>
	public void ToggleSlowDown( bool slowDown )
	{
		// The player and camera controllers are switched to unscaled time so they keep normal
		// speed while everything else slows.
		List<TimeScaleController> timeScaleControllers = new List<TimeScaleController>();
		if( playerCharacterController != null )
		{
			timeScaleControllers.Add( playerCharacterController.GetComponent<TimeScaleController>() );
		}
		if( MainCameraController.instance != null )
		{
			timeScaleControllers.Add( MainCameraController.instance.GetComponent<TimeScaleController>() );
		}

		if( slowDown )
		{
			// This changes Time.timeScale for every object that uses scaled time, not only
			// enemies.
			Time.timeScale = slowDownTimeScale;

			for( int i = 0; i < timeScaleControllers.Count; i++ )
			{
				timeScaleControllers[ i ].updateMode = TimeScaleController.UpdateMode.UnscaledTime;
			}
		}
		else
		{
			// Normal speed is restored only when the game is not paused, so ending slow motion
			// does not unpause the game.
			if( GameManager.instance != null && !GameManager.instance.isPaused )
			{
				Time.timeScale = 1;
			}

			for( int i = 0; i < timeScaleControllers.Count; i++ )
			{
				timeScaleControllers[ i ].updateMode = TimeScaleController.UpdateMode.Normal;
			}
		}
	}
}
