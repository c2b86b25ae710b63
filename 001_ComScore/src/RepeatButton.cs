/*
 * Each time the inherited hold fires, this raises a repeat event at most once per interval of
 * unscaled seconds.
 */
using System;
using UnityEngine;

public class RepeatButton : HoldButton
{
    public event Action<GameObject> OnRepeatEvent;

    protected float lastRepeatTime;
    public float interval = 0.2f;

    protected override void OnHold()
    {
        base.OnHold();
        // Unscaled time ignores timeScale, and lastRepeatTime starts at 0, so the first check
        // usually passes.
        if (Time.unscaledTime - lastRepeatTime > interval)
        {
            lastRepeatTime = Time.unscaledTime;
            OnRepeat();
        }
    }

    protected virtual void OnRepeat()
    {
        if (OnRepeatEvent != null)
        {
            OnRepeatEvent(gameObject);
        }
    }
}
