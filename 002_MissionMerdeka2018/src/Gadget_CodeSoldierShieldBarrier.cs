/*
 * Guard gadget: pressing the button while grounded swaps the controller's planarAccel for
 * planarAccelWhileGuarding and turns on the wind resistor and the guarding animation. Releasing
 * the button, or calling Cancel, undoes both. Start disables the resistor so it runs only while
 * guarding.
 */
using UnityEngine;

public class Gadget_CodeSoldierShieldBarrier : Gadget
{
	public EntityCharacterController characterController;
	public AnimatorController_CodeSoldier_Shield animatorController;

	public WindResistor windResistor;

	public bool isActivated { get; private set; }

	/// <summary>
	/// Holds the value to restore; null means there is nothing to restore, so a second Cancel
	/// leaves planarAccel alone.
	/// </summary>
	private float? originalPlanarAccel;
	public float planarAccelWhileGuarding = 1;


	private void Start()
	{
		if(windResistor != null)
		{
			windResistor.enabled = false;
		}
	}

	public override void OnActionButtonDown()
	{
		if(!characterController.isGrounded)
		{
			return;
		}

		originalPlanarAccel = characterController.planarAccel;
		characterController.planarAccel = planarAccelWhileGuarding;

		ToggleActive(true);
	}

	public override void OnActionButtonPressed()
	{
		
	}

	public override void OnActionButtonUp()
	{
		Cancel();
	}

	public override void Cancel()
	{
		if(isActivated)
		{
			ToggleActive(false);
		}

		if(originalPlanarAccel != null)
		{
			characterController.planarAccel = originalPlanarAccel.Value;
			originalPlanarAccel = null;
		}
	}

	public void ToggleActive(bool isActivated)
	{
		this.isActivated = isActivated;

		if(windResistor != null)
		{
			windResistor.enabled = isActivated;
		}

		animatorController.ToggleGuarding(isActivated);
	}
}
