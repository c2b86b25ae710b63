/*
 * AddForce works with any entity animator controller; AddForceWithPursue needs the Rudy controller
 * and receives the same force string.
 */
using UnityEngine;

public class PlayerAnimationEventRelay_Rudy : PlayerAnimationEventRelay
{
	public void AddForce(string forceVectorString)
	{
		playerAnimatorController.AddForce(forceVectorString);
	}

	public void AddForceWithPursue(string forceVectorString)
	{
		((PlayerAnimatorController_Rudy)playerAnimatorController).AddForceWithPursue(forceVectorString);
	}
}
