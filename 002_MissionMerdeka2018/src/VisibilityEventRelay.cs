/*
 * Raises Unity's visibility callbacks for this object's renderer again as C# events that pass this
 * relay, so listeners elsewhere can tell which object changed.
 */
using System;
using UnityEngine;

public class VisibilityEventRelay : MonoBehaviour
{
    public event Action<VisibilityEventRelay> BecameVisibleEvent;
    public event Action<VisibilityEventRelay> BecameInvisibleEvent;

    void OnBecameVisible()
    {
        if (BecameVisibleEvent != null)
            BecameVisibleEvent(this);
    }

    void OnBecameInvisible()
    {
        if (BecameInvisibleEvent != null)
            BecameInvisibleEvent(this);
    }
}
