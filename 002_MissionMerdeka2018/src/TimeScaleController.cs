/*
 * Gives a per-object delta time that follows either scaled or unscaled time, and raises an event
 * whenever the mode is set through the property.
 */
using System;
using UnityEngine;

public class TimeScaleController : MonoBehaviour
{
    public enum UpdateMode
    {
        Normal,
        UnscaledTime
    }

    public UpdateMode _updateMode;
    public bool setDeltatImeToZeroWhenTimeScaleIsZero = true;

    public float deltaTime
    {
        get
        {
            if (updateMode == UpdateMode.UnscaledTime)
            {
                // In unscaled mode, a paused game with timeScale 0 still reports zero delta unless
                // this flag is off.
                if (setDeltatImeToZeroWhenTimeScaleIsZero && Time.timeScale == 0)
                    return 0;
                else return Time.unscaledDeltaTime;
            }
            else return Time.deltaTime;
        }
    }

    public event Action<UpdateMode> UpdateModeChangedEvent;

    public UpdateMode updateMode
    {
        get { return _updateMode; }
        set
        {
            // The event fires on every set, even when the value is unchanged; writing _updateMode
            // directly fires nothing.
            _updateMode = value;
            if (UpdateModeChangedEvent != null)
                UpdateModeChangedEvent(_updateMode);
        }
    }
}
