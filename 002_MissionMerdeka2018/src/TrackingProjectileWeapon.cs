/*
 * Fire aims at target when one is set, and SpawnProjectile records each projectile it spawns.
 * Update then steers every recorded projectile toward the target's current position, keeping its
 * speed. Projectiles that are gone, destroyed or inactive are dropped from the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires at target when one is set and keeps turning the projectiles it fired toward it, by at
/// most trackingTurnSpeed degrees per second.
/// </summary>
public class TrackingProjectileWeapon : ProjectileWeapon
{
    public Transform target;
    public float trackingTurnSpeed = 180f;

    private readonly List<Projectile> trackedProjectiles = new List<Projectile>();

    public override void Fire()
    {
        if (target != null)
        {
            FireAt(target.position);
        }
        else
        {
            base.Fire();
        }
    }

    protected override Projectile SpawnProjectile(Projectile projectilePrefab, Vector3 firingPosition, Vector3 direction, Transform fireEffectPrefab, float projectileSpeedMultiplier = 1, float projectileLifeMultiplier = 1)
    {
        Projectile projectile = base.SpawnProjectile(projectilePrefab, firingPosition, direction, fireEffectPrefab, projectileSpeedMultiplier, projectileLifeMultiplier);
        // The Contains check keeps a projectile that is returned again from being listed, and so
        // steered, twice per frame.
        if (projectile != null && !trackedProjectiles.Contains(projectile))
        {
            trackedProjectiles.Add(projectile);
        }
        return projectile;
    }

    protected override void Update()
    {
        base.Update();

        for (int i = trackedProjectiles.Count - 1; i >= 0; i--)
        {
            Projectile projectile = trackedProjectiles[i];
            // Unity's == null is also true for destroyed objects; dropping them here keeps the
            // list from growing.
            if (projectile == null || projectile.isDestroyed || !projectile.gameObject.activeInHierarchy)
            {
                trackedProjectiles.RemoveAt(i);
                continue;
            }

            // Without a target, projectiles fly straight but stay listed, so they are steered
            // again once a target is set.
            if (target == null)
            {
                continue;
            }

            Vector3 velocity = projectile.velocity;
            Vector3 toTarget = target.position - projectile.transform.position;
            // A zero vector has no direction, so neither RotateTowards nor LookRotation could use
            // it.
            if (velocity.sqrMagnitude <= 0f || toTarget.sqrMagnitude <= 0f)
            {
                continue;
            }

            // E.g. 180 degrees per second with a deltaTime of 0.02 allows 3.6 degrees, about 0.063
            // radians, of turn in this frame.
            float maxRadians = trackingTurnSpeed * Mathf.Deg2Rad * Time.deltaTime;
            // The target vector has the current speed and maxMagnitudeDelta is 0, so only the
            // direction changes.
            Vector3 newVelocity = Vector3.RotateTowards(velocity, toTarget.normalized * velocity.magnitude, maxRadians, 0f);
            projectile.velocity = newVelocity;
            projectile.transform.rotation = Quaternion.LookRotation(newVelocity);
        }
    }
}
