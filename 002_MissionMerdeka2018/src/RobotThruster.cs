/*
 * Gadget that pushes the robot forward while held and drains energy at energyConsumptionRate per
 * second. Whether it works is decided once, on press: energy must exceed minActivationEnergy,
 * which also plays the thruster sound. The boost then continues until energy reaches zero, and
 * stops for the rest of that hold.
 */
using UnityEngine;

public class RobotThruster : RobotGadget
{
    public float energyConsumptionRate = 0.5f;
    public float minActivationEnergy = 2;

    public RobotPlayerEntity robotEntity;
    public RobotCharacterController robotCharacterController;
    
    public AudioClip thrusterSound;

    bool canActivate;

    #region Overrides
    public override void OnActionButtonDown()
    {
        canActivate = robotEntity.energy > minActivationEnergy;
        if (canActivate)
        {
            AudioManager.PlaySound(thrusterSound);
        }
    }

    public override void OnActionButtonPressed()
    {
        if (!canActivate)
        {
            return;
        }

        robotEntity.energy -= energyConsumptionRate * Time.deltaTime;
        robotCharacterController.ChargeForward();

        if (robotEntity.energy <= 0)
        {
            canActivate = false;
        }
    }

    public override void OnActionButtonUp()
    {
    }

    public override void Cancel()
    {

    }
    #endregion
}
