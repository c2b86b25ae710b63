using UnityEngine;

/// <summary>
/// Pooled helper placed by a hit. It waits for the target's next collision, spawns an impact effect
/// aligned to the struck surface, then recycles itself.
/// </summary>
public class CollisionImpactSpawner : MonoBehaviour
{
    public Transform impactEffectPrefab;
    public Vector3 impactEffectPositionOffset;
    public float activeDuration = 3;

    private CollisionMessageRelay collisionMessageRelay;

    private Entity attacker;
    private Transform target;
    private float activeStartTime;

    public void Initialize(Entity attacker, Transform target)
    {
        this.attacker = attacker;
        this.target = target;

        // Initialize collision listener.
        if (collisionMessageRelay != null)
        {
            // A reused pool instance may still hold the relay it added to an earlier target.
            // Removing it first keeps one relay per spawner.
            Destroy(collisionMessageRelay);
        }

        // The relay is added to the target, not to this object, so its events keep arriving
        // wherever this spawner is.
        collisionMessageRelay = target.gameObject.AddComponent<CollisionMessageRelay>();
        collisionMessageRelay.CollisionEnterEvent += OnTargetCollisionEnter;

        activeStartTime = Time.time;
    }

    private void Update()
    {
        // Deactivate if duration is exceeded.
        if (Time.time - activeStartTime > activeDuration)
        {
            // Lifetime counts from Initialize in scaled time. With activeDuration 3, recycling
            // happens on the first frame more than 3 seconds later.
            Deactivate();
        }
    }

    private void OnDisable()
    {
        if (collisionMessageRelay != null)
        {
            Destroy(collisionMessageRelay);
        }
    }

    private void Deactivate()
    {
        ObjectPool.Recycle(gameObject);

        if (collisionMessageRelay != null)
        {
            // Clean up event listener.
            collisionMessageRelay.CollisionEnterEvent -= OnTargetCollisionEnter;
            Destroy(collisionMessageRelay);
        }
    }

    private void OnTargetCollisionEnter(CollisionMessageRelay sender, Collision collisionInfo)
    {
        // The relay lives on the target, so a collision can be reported after this spawner has
        // been pooled and disabled. Such calls are ignored.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (target == null || !target.gameObject.activeInHierarchy)
        {
            return;
        }

        if (collisionInfo.contacts.Length <= 0)
        {
            return;
        }

        // The target's own collider gives the bounds. The ray below is cast against the other
        // collider from the collision.
        Collider otherCollider = target.GetComponent<Collider>();
        if (otherCollider == null)
        {
            return;
        }

        // Get the point on the contact closest to the target's bound
        // The surface on this point is what "this transform" will align to.
        Vector3 contactPoint = otherCollider.ClosestPointOnBounds(collisionInfo.contacts[0].point);

        // We know the collision is happening when the target is hitting the bounding box of the other collider.
        // To get the point of contact between the two colliders, we cast a ray from the target to the point found above.
        // The "closestPointOnBounds" function spat out a point closest to where the ray would hit the bounding box.
        Ray ray = new Ray(target.position, contactPoint - target.position);
        RaycastHit hitInfo;

        // We can guarantee that the ray would always have a point of contact on the bounding box
        // so we force the raycast operation to be infinity in distance to make sure it doesn't fail.
        if (!collisionInfo.collider.Raycast(ray, out hitInfo, Mathf.Infinity))
        {
            return;
        }

        // Get the surface normal of the hit information.
        // We will use it later to align "this transform" to the surface.
        Vector3 normal = hitInfo.normal;

        // From the surface normal, we look for the rotation needed
        // to rotate from world up (0, 1, 0) into surface normal's direction)
        // We will use it later to align "this transform" to the surface.
        Quaternion rotationToSurfaceNormal = Quaternion.FromToRotation(Vector3.up,
            normal);

        // Add the offset to the contact point.
        contactPoint += rotationToSurfaceNormal * impactEffectPositionOffset;

        // Spawn the explosion effect.
        Transform impactEffect = ObjectPool.Spawn(impactEffectPrefab, contactPoint, rotationToSurfaceNormal);

        // Set the explosion object's attacker.
        if (attacker != null)
        {
            // Only spawned objects carrying ExplosionObject receive the attacker as owner.
            ExplosionObject explosionObject = impactEffect.GetComponent<ExplosionObject>();
            if (explosionObject != null)
            {
                explosionObject.ownerEntity = attacker;
            }
        }

        // Spawning stuff is now done, we can deactivate.
        Deactivate();
    }
}
