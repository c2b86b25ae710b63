/*
 * Fires onStart from Start; subclasses reach it through base.Start.
 */
using UnityEngine;
using UnityEngine.Events;

public class Crate : Props
{
    public UnityEvent onStart;

    protected virtual void Start()
    {
        if(onStart != null) { onStart.Invoke(); }
    }
}
