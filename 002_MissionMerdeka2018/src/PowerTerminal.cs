/*
 * Terminal the player uses to toggle a switch, which then passes its on state to a list of
 * switchable objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerTerminal : GenericInterctableObject 
{
    public SwitchableObject powerSwitch;
    public GameObject[] switchableGameObjects;
    public bool playSwitchOnEvent;
    public bool playSwitchOffEvent;

    protected List<ISwitchable> switchableObjects;

    protected virtual void Start()
    {
        powerSwitch.switchOnEvent.AddListener(OnSwitchOn);
        powerSwitch.switchOffEvent.AddListener(OnSwitchOff);

        // switchableObjects is built in the same order as switchableGameObjects.
        switchableObjects = new List<ISwitchable>();
        for(int i = 0; i < switchableGameObjects.Length; i++)
        {
            if(switchableGameObjects[i] == null)
            {
                // Keep indices aligned with switchableGameObjects
                switchableObjects.Add(null);
                continue;
            }

            var switchable = switchableGameObjects[i].GetComponent<ISwitchable>();
            // May store null if the object has no ISwitchable; such entries are skipped.
            switchableObjects.Add(switchable);
        }

        // The startup sync passes true so it sets states without playing toggle events.
        UpdateSwitchableObjects(true);
    }

    private void UpdateSwitchableObjects(bool skipSwitchToggleEvent)
    {
        if(switchableObjects == null)
            return;

        bool isOn = powerSwitch.isOn;

        for(int i = 0; i < switchableObjects.Count; i++)
        {
            var switchable = switchableObjects[i];
            if(switchable == null)
                continue;

            // Play game event
            if(skipSwitchToggleEvent == false)
            {
                // When an event is enabled for this direction, the event is played on the object
                // and its isOn is not set here.
                if((isOn && playSwitchOnEvent) || (isOn == false && playSwitchOffEvent))
                {
                    GenericGameEventPlayer.PlaySwitchToggleEvent(switchableGameObjects[i], isOn);
                    continue;
                }
            }

            switchable.isOn = isOn;
        }
    }

    protected void OnSwitchOn()
    {
        UpdateSwitchableObjects(false);
    }

    protected void OnSwitchOff()
    {
        UpdateSwitchableObjects(false);
    }

    public override void OnInteractionButtonDown()
    {
        base.OnInteractionButtonDown();

        // Toggle power switch
        powerSwitch.isOn = !powerSwitch.isOn;
    }
}
