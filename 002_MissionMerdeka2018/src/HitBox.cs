/*
 * Detects hits with a trigger collider that belongs to an owner entity. On entering another
 * collider it skips the owner and any layer outside hitableObjectLayers. It raises HitTargetEvent
 * for an entity with a different entityTag, unless that entity asks to ignore the owner. It then
 * spawns a pooled CollisionImpactSpawner on the hit collider.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HitBox : MonoBehaviour
{
    public event Action<HitBox, Entity> HitTargetEvent;

    public Entity owner;

    public Renderer boxRenderer;

    public float damage = 1;
    public float hurtDuration = 0.5f;
    public bool breakDefense = false;

    public Transform hitEffectPrefab;
    public bool hitEffectFollowHitDirection;
    public Transform blockEffectPrefab;

    public bool applyHitPause = false;

    public float force = 50;
    public float forceMultiplierIfBlocked = 0.5f;
    public Vector3 relativeForceDirection = Vector3.forward;

    public LayerMask hitableObjectLayers = -1;

    public List<StatusAilmentType> statusAilments = new List<StatusAilmentType>();
    public float statusAilmentDuration = 1;

    public float hitPauseDuration = 0.0001f;
    public float hitPauseDelay = 0.01f;

    public CollisionImpactSpawner collisionImpactSpawnerPrefab;

    private void Awake()
    {
        if (boxRenderer != null)
        {
            boxRenderer.enabled = false;
        }
    }

    public Vector3 GetHitForce()
    {
        // relativeForceDirection is in local space and is normalized, so only force sets the
        // length: (0, 0, 2) with force 50 gives length 50 along local forward.
        Vector3 forceDirection = transform.rotation * relativeForceDirection;
        return forceDirection.normalized * force;
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        // Prevent self-hit
        if (otherCollider.gameObject == owner.gameObject)
        {
            return;
        }

        // Check if the target can be hit
        if (!LayerHelper.ContainsLayer(hitableObjectLayers, otherCollider.gameObject.layer))
        {
            return;
        }

        // Check if the "HurtBox" can be hit
        Entity entity = otherCollider.GetComponent<Entity>();
        // A collider with no Entity, or with the owner's entityTag, raises no event but still
        // reaches the impact spawner below.
        if (entity != null && entity.entityTag != owner.entityTag)
        {
            // Do nothing when the target is not hitable or already hit this cycle
            if (entity.ShouldIgnoreDamageCollision(owner.gameObject))
            {
                // An ignored hit is reported to the entity and ends here, so no impact effect is
                // spawned.
                entity.OnDamagePassedBy(owner);
                return;
            }

            // Broadcast "HitTargetEvent"
            if (HitTargetEvent != null)
            {
                HitTargetEvent(this, entity);
            }
        }

        // Hit the entity body, and spawn a hit effect pool object
        if (collisionImpactSpawnerPrefab)
        {
            // The pooled spawner is placed at the hit collider's origin and initialized with the
            // owner as attacker.
            CollisionImpactSpawner collisionImpactSpawner =
                ObjectPool.Spawn(collisionImpactSpawnerPrefab, otherCollider.transform);
            Transform collisionImpactSpawnerTransform = collisionImpactSpawner.transform;
            collisionImpactSpawnerTransform.localPosition = Vector3.zero;
            collisionImpactSpawnerTransform.localRotation = Quaternion.identity;

            collisionImpactSpawner.Initialize(owner, otherCollider.transform);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawRay(transform.position, GetHitForce());
    }
}
