/*
 * Passes Unity's renderer visibility callbacks on to UnityEvents set in the inspector. If asked,
 * at Start it reads the current visibility of the assigned renderer, or of this object's own
 * renderer, and fires the matching event once, because Unity sends these callbacks only when
 * visibility changes.
 */
using UnityEngine;
using UnityEngine.Events;

public class VisibilityEventListener : MonoBehaviour
{
    public UnityEvent onVisible;
    public UnityEvent onInvisible;
    public bool checkVisibilityOnStart;

    [SerializeField]
    private Renderer _renderer;

    void Start()
    {
        if (checkVisibilityOnStart)
        {
            if (_renderer == null)
            {
                _renderer = GetComponent<Renderer>();
            }

            if (_renderer != null)
            {
                if (_renderer.isVisible)
                {
                    OnBecameVisible();
                }
                else
                {
                    OnBecameInvisible();
                }
            }
        }
    }

    void OnBecameVisible()
    {
        if (onVisible != null)
            onVisible.Invoke();
    }

    void OnBecameInvisible()
    {
        if (onInvisible != null)
            onInvisible.Invoke();
    }
}
