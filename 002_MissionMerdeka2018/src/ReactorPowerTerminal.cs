/*
 * An interactable terminal built on a Switch. Each switch change plays or stops the optional
 * effect, sets every charger's isOn, and sets each generator's power to 1 or 0. Interaction is
 * allowed while the switch is on or canTurnOn is set, so without canTurnOn the terminal can only
 * be switched off.
 */
using UnityEngine;

public class ReactorPowerTerminal : GenericInterctableObject
{
    public Switch doorSwitch;
    public ReactorPowerCharger[] chargers;
    public PowerGenerator[] generators;
    public ParticleSystem effect;
    public CameraShakeBehaviour screenShaker;
    public bool canTurnOn;
    public bool turnOnOnStart = true;

    protected virtual void Start()
    {
        // Subscribing first lets the initial isOn assignment below reach OnSwitchValueChanged, if
        // the switch raises its event on that assignment.
        this.doorSwitch.ValueChangedEvent += OnSwitchValueChanged;
        if (turnOnOnStart)
        {
            doorSwitch.isOn = true;
        }
        else if (canTurnOn)
        {
            // This is reached only when turnOnOnStart is false. With canTurnOn also false, the
            // switch keeps its state.
            doorSwitch.isOn = false;
        }
    }

    public override bool CanInteract(InteractableObjectHandler handler)
    {
        return doorSwitch.isOn || canTurnOn;
    }

    public override void OnInteractionButtonDown()
    {
        base.OnInteractionButtonDown();

        if (doorSwitch.isOn || canTurnOn)
        {
            doorSwitch.isOn = !doorSwitch.isOn;

            if (this.screenShaker != null)
            {
                screenShaker.Shake();
            }
        }
    }

    protected virtual void OnSwitchValueChanged(bool isOn)
    {
        if (effect != null)
        {
            if (isOn)
            {
                effect.Play();
            }
            else
            {
                effect.Stop();
            }
        }


        for (int i = 0; i < chargers.Length; i++)
        {
            chargers[i].isOn = isOn;
        }

        for (int i = 0; i < generators.Length; i++)
        {
            generators[i].powerSource.power = isOn ? 1 : 0;
        }
    }
}
