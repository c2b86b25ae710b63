/*
 * Stands in for another entity. Its hurt state comes from originalEntity, and damage and forces
 * applied to this substitute are passed straight on, so hitting it affects the original.
 */
using UnityEngine;

public class EntitySubstitute : Entity
{
    public Entity originalEntity;

    public override bool isHurt
    {
        get
        {
            return originalEntity.isHurt;
        }
    }

    public override void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration, EntityDamageType damageType, Vector3 force, ForceMode forceMode)
    {
        originalEntity.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration, damageType, force, forceMode);
    }

    public override void AddForce(Vector3 force, ForceMode forceMode)
    {
        originalEntity.AddForce(force, forceMode);
    }
}
