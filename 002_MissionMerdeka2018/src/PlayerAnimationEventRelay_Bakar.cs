/*
 * AddForce works with any entity animator controller; UnleashPowerSmash needs the controller to be
 * the Bakar one.
 */
using UnityEngine;

public class PlayerAnimationEventRelay_Bakar : PlayerAnimationEventRelay
{
	public void AddForce(string forceVectorString)
	{
		playerAnimatorController.AddForce(forceVectorString);
	}

	public void UnleashPowerSmash()
	{
		((PlayerAnimatorController_Bakar)playerAnimatorController).UnleashPowerSmash();
	}
}
