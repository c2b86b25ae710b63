using UnityEngine;

/// <summary>
/// A switch that is on while its power source holds any power.
/// </summary>
public class ElectricPowerSwitch : Switch
{
    public ElectricPowerSource powerSource;

    protected virtual void Start()
    {
        if (powerSource == null)
        {
            powerSource = GetComponent<ElectricPowerSource>();
        }

        if (powerSource != null)
        {
            powerSource.PowerChangedEvent += OnPowerChanged;
            isOn = powerSource.power > 0f;
        }
    }

    protected virtual void OnDestroy()
    {
        if (powerSource != null)
        {
            powerSource.PowerChangedEvent -= OnPowerChanged;
        }
    }

    private void OnPowerChanged(float power)
    {
        isOn = power > 0f;
    }
}
