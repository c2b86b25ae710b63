using System;
using UnityEngine;

/// <summary>
/// Holds electric power between 0 and maxPower; charged by electric hits such as the lightning
/// ball.
/// </summary>
public class ElectricPowerSource : MonoBehaviour
{
    public float maxPower = 1f;

    [SerializeField]
    private float _power;

    public event Action<float> PowerChangedEvent;

    public float power
    {
        get { return _power; }
        set
        {
            float newPower = Mathf.Clamp(value, 0f, maxPower);
            if (newPower == _power)
            {
                return;
            }

            _power = newPower;

            if (PowerChangedEvent != null)
            {
                PowerChangedEvent(_power);
            }
        }
    }

    public void Charge(float amount)
    {
        power += amount;
    }
}
