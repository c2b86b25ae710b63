/*
 * Power switch that shows its on state on a cable and a core object, at start and after every
 * change.
 */
using UnityEngine;

public class PowerGenerator : ElectricPowerSwitch 
{
    public PowerCable cable;
    public GameObject powerCore;

    protected override void Start()
    {
        base.Start();

        UpdateState();
    }

    protected override void OnValueChanged()
    {
        base.OnValueChanged();

        UpdateState();
    }

    private void UpdateState()
    {
        cable.isOn = isOn;
        powerCore.SetActive(isOn);
    }
}
