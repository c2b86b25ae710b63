/*
 * An entity that can be broken: Break fires the onBroken event, then kills the entity through the
 * inherited Kill when destroyOnBroken is set. The level value is stored alongside.
 */
using UnityEngine;
using UnityEngine.Events;

public class BreakableEntity : Entity, IBreakableObject
{
    public UnityEvent onBroken;

    [SerializeField]
    private int _level = 1;

    public int level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
        }
    }

    public bool destroyOnBroken = true;

    public void Break(GameObject attacker)
    {
        if (onBroken != null)
        {
            onBroken.Invoke();
        }
        if (destroyOnBroken)
        {
            Kill();
        }
    }
}
