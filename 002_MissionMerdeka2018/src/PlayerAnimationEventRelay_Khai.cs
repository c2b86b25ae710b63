/*
 * Forwards command-effect activation to the Khai animator controller.
 */
using UnityEngine;

public class PlayerAnimationEventRelay_Khai : PlayerAnimationEventRelay
{
	public void ActivateCommandEffect()
	{
		((PlayerAnimatorController_Khai)playerAnimatorController).ActivateCommandEffect();
	}
}
