/*
 * MonoBehaviour implementing IHookable with inspector-backed hook settings; its only behavior is
 * spawning a pooled effect at the object's position when a hook starts.
 */
using UnityEngine;

public class HookableObject : MonoBehaviour, IHookable {
    public Transform hookedEffectPrefab;

    [SerializeField]
    private HookType _hookType;

    [SerializeField]
    private Vector3 _hookOffset;

    [SerializeField]
    private bool _isHookable = true;

    /// <summary>
    /// Read-only through boundsRadius, so it can only be set in the inspector.
    /// </summary>
    [SerializeField]
    private float _boundsRadius = 0.5f;

    public HookType hookType {
        get { return _hookType; }
        set { _hookType = value; }
    }

    public Vector3 hookOffset {
        get { return _hookOffset; }
        set { _hookOffset = value; }
    }

    public bool isHookable {
        get { return _isHookable; }
        set { _isHookable = value; }
    }

    public float boundsRadius {
        get { return _boundsRadius; }
    }


    public void MoveTo(Vector3 position) {

    }

    public void OnHookStarted() {
        // Without a prefab, starting a hook shows no effect.
        if (hookedEffectPrefab != null) {
            ObjectPool.Spawn(hookedEffectPrefab, transform.position);
        }
    }

    public void OnHookEnded() {

    }
}
