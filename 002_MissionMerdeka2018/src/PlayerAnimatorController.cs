/*
 * Entity animator with inspector links to the player's character and action controllers.
 */
using UnityEngine;

public class PlayerAnimatorController : EntityAnimatorController 
{
	#region Inspector Variables
	public PlayerCharacterController playerCharacterController;
	public PlayerActionController playerActionController;
	#endregion
}
