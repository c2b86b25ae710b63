/*
 * AddForce works with any entity animator controller; UnleashArmorSlam needs the controller to be
 * the Mika one.
 */
using UnityEngine;

public class PlayerAnimationEventRelay_Mika : PlayerAnimationEventRelay
{
	public void AddForce(string forceVectorString)
	{
		playerAnimatorController.AddForce(forceVectorString);
	}

	public void UnleashArmorSlam()
	{
		((PlayerAnimatorController_Mika)playerAnimatorController).UnleashArmorSlam();
	}
}
