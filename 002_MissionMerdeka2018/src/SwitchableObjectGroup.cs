/*
 * ToggleOnOff inverts isOn on every ISwitchable component of each listed object, skipping a null
 * array and null entries.
 */
using UnityEngine;

/// <summary>
/// Flips every switchable component on the listed objects together.
/// </summary>
public class SwitchableObjectGroup : MonoBehaviour
{
    public GameObject[] switchableObjects;

    public void ToggleOnOff()
    {
        if (switchableObjects == null)
        {
            return;
        }

        for (int i = 0; i < switchableObjects.Length; i++)
        {
            if (switchableObjects[i] == null)
            {
                continue;
            }

            ISwitchable[] switchables = switchableObjects[i].GetComponents<ISwitchable>();
            for (int j = 0; j < switchables.Length; j++)
            {
                // Each component flips from its own current state, so components that differ
                // before the call still differ after it.
                switchables[j].isOn = !switchables[j].isOn;
            }
        }
    }
}
