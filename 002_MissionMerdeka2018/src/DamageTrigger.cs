using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Represents an object that applies damage to a damageable target that triggers it.
/// E.g. Robot's sword severs AI's health.
/// </summary>
public class DamageTrigger : MonoBehaviour
{
    /// <summary>
    /// The entities that this damage trigger will not apply damage to.
    /// </summary>
    public List<EntityTag> ignoreEntityTags;
    public Entity ownerEntity;
    public bool breakDefense;
    public GameObject damageEffectPrefab;

    /// <summary>
    /// Damage applied to damageable object.
    /// </summary>
    public int damage = 1;

    /// <summary>
    /// Force applied to the object that gets damage.
    /// </summary>
    public float damageForce = 100f;
    /// <summary>
    /// The layers of the objects that are damageable.
    /// </summary>
    public LayerMask damageableObjectsLayers = -1;
    public List<StatusAilmentType> statusAilments = new List<StatusAilmentType>();
    public float statusAilmentDuration = 1f;

    /// <summary>
    /// An event that triggers when an entity gets damaged by this damag trigger.
    /// </summary>
    public event Action<Entity> EntityDamagedEvent;

    void OnTriggerEnter(Collider otherCollider)
    {
        TryApplyDamage(otherCollider);
    }

    /// <summary>
    /// The checks run in order: enabled, layer mask, Entity present, not the owner, not the owner's
    /// hurt box, tag not ignored. Force, ailments and the event still apply when damage is 0.
    /// </summary>
    protected void TryApplyDamage(Collider otherCollider)
    {
        if (!enabled)
        {
            return;
        }
        // Ignore layers that are not in the mask.
        if (!LayerHelper.ContainsLayer(damageableObjectsLayers, otherCollider.gameObject.layer))
        {
            return;
        }

        Entity entity = otherCollider.GetComponent<Entity>();

        if (entity == null)
        {
            return;
        }
        // Ignore the same entity such as owner.
        if (entity == ownerEntity)
        {
            return;
        }
        // Ignore if the entity is "hurt box" of the owner.
        if (entity is HurtBox && ((HurtBox)entity).ownerEntity == ownerEntity)
        {
            return;
        }
        if (ignoreEntityTags != null && ignoreEntityTags.Contains(entity.entityTag))
        {
            return;
        }
        if (damage > 0)
        {
            entity.ApplyDamage(damage, transform.position, ownerEntity, breakDefense);
            if (damageEffectPrefab != null)
            {
                ObjectPool.Spawn(damageEffectPrefab, entity.transform.position);
            }
        }
        Vector3 colliderPos = entity.transform.position;
        Vector3 pos = transform.position;
        Vector3 diff = (colliderPos - pos).normalized;
        Vector3 forceVector = diff * damageForce;
        // The push is kept horizontal. If the two positions coincide, the normalized vector is
        // zero and no force is added.
        forceVector.y = 0f;//Ignore vertical force.
        entity.AddForce(forceVector, ForceMode.Force);
        if (statusAilments != null && statusAilments.Count > 0 && entity.statusEffectController != null)
        {
            for (int i = 0; i < statusAilments.Count; i++)
            {
                entity.statusEffectController.AddStatusAilment(statusAilments[i], statusAilmentDuration);
            }
        }
        if (EntityDamagedEvent != null)
        {
            EntityDamagedEvent(entity);
        }
    }
}
