using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A door that opens while every one of its switches is on (closed while they are, with
/// inverseSwitch), or when isOpened is set directly.
/// </summary>
public class Door : MonoBehaviour
{
    public List<Switch> switches = new List<Switch>();
    public bool inverseSwitch;
    public UnityEvent doorOpenedEvent = new UnityEvent();

    [SerializeField]
    private bool _isOpened;

    /// <summary>
    /// doorOpenedEvent is raised each time the door goes from closed to open.
    /// </summary>
    public virtual bool isOpened
    {
        get { return _isOpened; }
        set
        {
            bool wasOpened = _isOpened;
            _isOpened = value;

            if (_isOpened && !wasOpened && doorOpenedEvent != null)
            {
                doorOpenedEvent.Invoke();
            }
        }
    }

    /// <summary>
    /// Links the switches to this door and applies the starting state: the switches' state when
    /// there are any, else the serialized one.
    /// </summary>
    protected virtual void Start()
    {
        for (int i = 0; i < switches.Count; i++)
        {
            if (switches[i] != null)
            {
                switches[i].door = this;
                switches[i].ValueChangedEvent += OnSwitchValueChanged;
            }
        }

        if (switches.Count > 0)
        {
            isOpened = AreSwitchesOpening();
        }
        else
        {
            isOpened = _isOpened;
        }
    }

    private void OnSwitchValueChanged(bool isOn)
    {
        bool shouldOpen = AreSwitchesOpening();
        if (shouldOpen != isOpened)
        {
            isOpened = shouldOpen;
        }
    }

    private bool AreSwitchesOpening()
    {
        bool allOn = true;
        for (int i = 0; i < switches.Count; i++)
        {
            if (switches[i] != null && !switches[i].isOn)
            {
                allOn = false;
                break;
            }
        }
        return inverseSwitch ? !allOn : allOn;
    }
}
