/*
 * Handles trigger contacts with entities. A Projectile is killed, and a Grenade has its velocity
 * cleared and is pushed along this object's forward axis. Both cases then notify HitEntityEvent
 * listeners, and other entities are ignored.
 */
using System;
using UnityEngine;

public class Shield : MonoBehaviour
{
    public float deflectForce = 10.0f;

    public event Action<Entity> HitEntityEvent;
    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        Entity entity = otherCollider.GetComponent<Entity>();

        if (entity != null)
        {
            if (entity is Projectile)
            {
                entity.Kill(null, true);
                RaiseHitEntityEvent(entity);
            }
            else if (entity is Grenade)
            {
                Rigidbody rigidbody = entity.GetComponent<Rigidbody>();
                rigidbody.velocity = Vector2.zero;
                // An impulse changes velocity by force over mass, so the default 10 launches a
                // grenade of mass 1 at speed 10.
                rigidbody.AddForce(transform.forward * deflectForce, ForceMode.Impulse);
                RaiseHitEntityEvent(entity);
            }
        }
    }

    private void RaiseHitEntityEvent(Entity entity)
    {
        if (HitEntityEvent != null)
        {
            HitEntityEvent(entity);
        }
    }
}
