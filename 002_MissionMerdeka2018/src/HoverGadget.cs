/*
 * Purpose: For activating player Hover gadget
 */
 
 using UnityEngine;


/// <summary>
/// This class control the gadget used on hovering ability. It will turn player into hover state.
/// </summary>
public class HoverGadget: Gadget
{
	// Player CharacterController component.
	public PlayerCharacterController playerCharacterController;

	//------------------------------------------------------------------------------------//
	// PUBLIC METHODS ------------------------------------------------------------------ //
	//------------------------------------------------------------------------------------//

	/// <summary>
	/// Initializes HoverGadget and references all necessary components.
	/// </summary>
	/// <param name="player">Player gameObject to be initialized.</param>
	public override void Initialize(GameObject player)
	{
		// Runs the shared gadget setup before looking up this gadget's own components, so the base
		// state is ready first.
		base.Initialize(player);

		// Setting all necessary components:
		playerCharacterController = player.GetComponent<PlayerCharacterController>();
	}

	/// <summary>
	/// This method is called when action button is hold down.
	/// </summary>
	public override void OnActionButtonDown()
	{
		// Hover starts on every hold-down event; whether the controller ignores a repeated start
		// is up to StartHover.
		playerCharacterController.StartHover();
	}

	/// <summary>
	/// This method is called when action button is pressed.
	/// </summary>
	public override void OnActionButtonPressed()
	{
		// If the player is grounded, cancel hover.
		if (playerCharacterController.isGrounded)
		{
			// Holding the button while standing on the ground ends the hover, so hover only lasts
			// while airborne.
			Cancel();
		}
	}

	/// <summary>
	/// This method is called when action button is up.
	/// </summary>
	public override void OnActionButtonUp()
	{
		// Releasing the button always ends the hover, even if it was already cancelled by landing.
		Cancel();
	}


	//------------------------------------------------------------------------------------//
	// OVERRIDE METHODS----------------------------------------------------------------- //
	//------------------------------------------------------------------------------------//

	/// <summary>
	/// Cancels the hover and set player to normal state.
	/// </summary>
	public override void Cancel()
	{
		// Also called from the grounded check, so EndHover may run more than once per button
		// press.
		playerCharacterController.EndHover();
	}
}
