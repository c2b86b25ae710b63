/*
 * Invokes the inspector-assigned onStart UnityEvent once, from this component's Start.
 */
using UnityEngine;
using UnityEngine.Events;

public class MonoEventInvoker_Start : MonoBehaviour
{
    public UnityEvent onStart;

    private void Start()
    {
        if (onStart != null)
        {
            onStart.Invoke();
        }
    }
}
