using System;
using UnityEngine;

/// <summary>
/// A breakable shield: entities of another tag touching it raise HitEntityEvent, and their
/// projectiles are stopped on it. Entities sharing its tag pass through.
/// </summary>
public class Barrier : Entity
{
    public event Action<Entity> HitEntityEvent;

    private void OnTriggerEnter(Collider otherCollider)
    {
        Entity entity = otherCollider.GetComponent<Entity>();
        if (entity == null || entity == this || entity.isDestroyed || entity.entityTag == entityTag)
        {
            return;
        }

        if (HitEntityEvent != null)
        {
            HitEntityEvent(entity);
        }

        Projectile projectile = entity as Projectile;
        if (projectile != null)
        {
            projectile.Kill();
        }
    }
}
