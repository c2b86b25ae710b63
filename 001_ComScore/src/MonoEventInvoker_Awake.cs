/*
 * Invokes the inspector-assigned onAwake UnityEvent once, from this component's Awake.
 */
using UnityEngine;
using UnityEngine.Events;

public class MonoEventInvoker_Awake : MonoBehaviour
{
    public UnityEvent onAwake;

    private void Awake()
    {
        if (onAwake != null)
        {
            onAwake.Invoke();
        }
    }
}
