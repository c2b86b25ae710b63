/*
 * Exposes a serialized, inspector-editable flag as the IHitable canHit property, readable and
 * writable at runtime.
 */
using UnityEngine;

public class HitableObject : MonoBehaviour, IHitable
{
    [SerializeField]
    private bool _canHit;
    public bool canHit
    {
        get
        {
            return _canHit;
        }
        set
        {
            _canHit = value;
        }
    }
}
