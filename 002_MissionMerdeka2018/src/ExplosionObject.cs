/*
 * An explosion that fires explosionDelay seconds after its object is enabled, so a reused instance
 * explodes again each time it is re-enabled. It gathers non-trigger colliders within
 * explosionRadius on the target layers. Explosible objects are set off in a chain, and other
 * entities take damage plus a horizontal push away from the centre.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplosionObject : MonoBehaviour
{
    public Entity ownerEntity;
    public bool shouldDamageOwnerEntity = true;
    public LayerMask explosionTargetLayers = ~0;
    public float explosionRadius = 3f;
    public int explosionDamage = 3;
    public bool breakDefense = true;
    public float explosionForce = 500.0f;
    public float explosionDelay = 0.1f;

    public bool isExploded { get; private set; }

    void OnEnable()
    {
        // Reset here so a reused instance reports not exploded until its delayed Explode runs.
        isExploded = false;
        StartCoroutine(DelayExplode());
    }

    private System.Collections.IEnumerator DelayExplode()
    {
        yield return new WaitForSeconds(explosionDelay);
        Explode();
    }

    public void Explode()
    {
        isExploded = true;
        Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius, (int)explosionTargetLayers, QueryTriggerInteraction.Ignore);
        if (colliders != null && colliders.Length > 0)
        {
            for (int i = 0; i < colliders.Length; ++i)
            {
                IExplosible explosible = colliders[i].GetComponent<IExplosible>();
                if (explosible != null)
                {
                    explosible.Explode();
                    // An explosible is only detonated, never damaged or pushed here.
                    continue;
                }

                Entity entity = colliders[i].GetComponent<Entity>();
                if (entity == null || entity == this)
                {
                    continue;
                }
                if (entity == ownerEntity && !shouldDamageOwnerEntity)
                {
                    continue;
                }

                Vector3 direction = entity.transform.position - transform.position;
                // Flattened so the push is purely horizontal; an entity 2 units to the right and 1
                // unit above is pushed straight right.
                direction.y = 0;

                entity.ApplyDamage(explosionDamage, entity.transform.position, ownerEntity, breakDefense);
                entity.AddForce(direction.normalized * explosionForce, ForceMode.Force);
            }
        }
    }
}
