/*
 * Forwards combo, force, gravity, rotation-lock and effect calls to the Lanbetec animator
 * controller; only AddForce works with any entity animator controller.
 */
using UnityEngine;

public class PlayerAnimationEventRelay_Lanbetec : PlayerAnimationEventRelay
{
	public void AddForce(string forceVectorString)
	{
		playerAnimatorController.AddForce(forceVectorString);
	}

    /// <summary>
    /// All casts here require PlayerAnimatorController_Lanbetec, otherwise an InvalidCastException is
    /// thrown.
    /// </summary>
    public void AddForceWithPursue(string forceVectorString)
    {
        ((PlayerAnimatorController_Lanbetec)playerAnimatorController).AddForceWithPursue(forceVectorString);
    }

	/// <summary>
	/// Paired with UnlockPlayerRotation: both call the same toggle, with true and false.
	/// </summary>
	public void LockPlayerRotation()
	{
		((PlayerAnimatorController_Lanbetec)playerAnimatorController).TogglePlayerRotationLock(true);
	}

	public void UnlockPlayerRotation()
	{
		((PlayerAnimatorController_Lanbetec)playerAnimatorController).TogglePlayerRotationLock(false);
	}

	/// <summary>
	/// Paired with ResetGravity, which undoes it.
	/// </summary>
	public void FreezeGravity()
	{
		((PlayerAnimatorController_Lanbetec)playerAnimatorController).FreezeGravity();
	}

	public void ResetGravity()
	{
		((PlayerAnimatorController_Lanbetec)playerAnimatorController).ResetGravity();
	}

	/// <summary>
	/// The int is passed through unchanged as the next combo target.
	/// </summary>
	public void SetTargetNextCombo(int value)
	{
		((PlayerAnimatorController_Lanbetec)playerAnimatorController).SetTargetNextCombo(value);
	}

	public void EnableTransitionToNextCombo()
	{
		((PlayerAnimatorController_Lanbetec)playerAnimatorController).EnableTransitionToNextCombo();
	}

	public void ExtendFrame()
	{
	}

	public void UnleashEnergyBlast()
	{
		((PlayerAnimatorController_Lanbetec)playerAnimatorController).UnleashEnergyBlast();
	}

	/// <summary>
	/// The state name is passed through unchanged.
	/// </summary>
	public void ShowBranchAttackEffect(string stateName)
	{
		((PlayerAnimatorController_Lanbetec)playerAnimatorController).ShowBranchAttackEffect(stateName);
	}
}
