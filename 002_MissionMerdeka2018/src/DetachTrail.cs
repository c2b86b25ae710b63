/*
 * Lets a particle emitter or trail outlive its moving parent. Detach saves the parent, unparents
 * the object and stops emission. Update then waits until the particles have died, and either
 * reparents the object to the saved parent or, if that parent is gone, destroys it after two
 * seconds.
 */
using UnityEngine;

public class DetachTrail : MonoBehaviour
{
    public ParticleSystem emit;
    public TrailRenderer trail;

    Transform _parent;

    bool isDetached = false;

    void Update()
    {
        if (isDetached)
        {
            if(emit != null || trail != null)
            {
                if (emit != null && emit.IsAlive())
                {
                    return;
                }

                if (_parent != null)
                {
                    transform.parent = _parent;
                    isDetached = false;
                }
                else
                {
                    Destroy(gameObject, 2);
                }
            }
        }
    }

    //call this to detach trail
    public void Detach()
    {
        if (transform.parent == null) return;

        isDetached = true;
        _parent = transform.parent;
        transform.parent = null;

        if (emit != null)
        {
            emit.Stop();
        }
    }
}
