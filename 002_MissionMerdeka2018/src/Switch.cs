using System;
using UnityEngine;

/// <summary>
/// An on/off switch; every change of isOn runs OnValueChanged and raises ValueChangedEvent, which
/// the door listed in door listens to.
/// </summary>
public class Switch : MonoBehaviour, ISwitchable
{
    public Door door;

    [SerializeField]
    private bool _isOn;

    public event Action<bool> ValueChangedEvent;

    public bool isOn
    {
        get { return _isOn; }
        set
        {
            if (_isOn == value)
            {
                return;
            }

            _isOn = value;
            OnValueChanged();
        }
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnValueChanged()
    {
        if (ValueChangedEvent != null)
        {
            ValueChangedEvent(_isOn);
        }
    }
}
