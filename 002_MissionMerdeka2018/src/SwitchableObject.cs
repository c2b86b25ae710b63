using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Something that is switched on or off: OnValueChanged runs on every change (and once on Start
/// for the starting state), then switchOnEvent or switchOffEvent is raised.
/// </summary>
public class SwitchableObject : MonoBehaviour, ISwitchable
{
    public UnityEvent switchOnEvent = new UnityEvent();
    public UnityEvent switchOffEvent = new UnityEvent();

    [SerializeField]
    private bool _isOn;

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

            UnityEvent evt = _isOn ? switchOnEvent : switchOffEvent;
            if (evt != null)
            {
                evt.Invoke();
            }
        }
    }

    /// <summary>
    /// Applies the starting state without raising the switch events.
    /// </summary>
    protected virtual void Start()
    {
        OnValueChanged();
    }

    protected virtual void OnValueChanged()
    {
    }
}
