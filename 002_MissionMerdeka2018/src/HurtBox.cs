/*
 * An entity that takes no damage itself. ApplyDamage passes every argument unchanged to
 * ownerEntity, so hits on this collider land on another entity. canHit only exposes the serialized
 * _canHit flag.
 */
using UnityEngine;

/// <summary>
/// Handles damage received by an entity.
/// </summary>
public class HurtBox : Entity, IHitable
{
    public Entity ownerEntity;

    [SerializeField] private bool _canHit = true;

    #region Properties

    public bool canHit
    {
        get { return _canHit; }
        set { _canHit = value; }
    }

    #endregion

    public override void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense,
        float hurtDuration, EntityDamageType damageType, Vector3 force, ForceMode forceMode)
    {
        ownerEntity.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration, damageType, force, forceMode);
    }
}
