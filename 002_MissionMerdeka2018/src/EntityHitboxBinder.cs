/*
 * Binds child HitBox components to an owning Entity and resolves each hit they report. Initialize
 * sets the owner on each hitbox and subscribes to its hit event, removing the handler first so
 * repeat calls do not double-subscribe. The hitboxes array must already be filled, for instance by
 * the editor context menu. A hit raises a pre-hit event, applies scaled damage, and adds status
 * ailments only if the target ended up hurt. It then pushes the target with a force reduced when
 * blocked, spawns a hit or block effect, and raises a post-hit event.
 */
using UnityEngine;
using System;

public class EntityHitboxBinder : MonoBehaviour
{
    /// <summary>
    /// Optional hook given the computed force and hitbox; whatever it returns is the force applied.
    /// </summary>
    public Func<Vector3, HitBox, Vector3> hitboxHitForcePostProcessor;

    public Entity ownerEntity;

    public Transform[] hitBoxGroups;
    public HitBox[] hitBoxes;

    public event Action<HitBox, Entity> PreHitTargetEvent;
    public event Action<HitBox, Entity> PostHitTargetEvent;

    [ContextMenu("Find HitBoxes")]
    private void FindHitBoxes()
    {
        // Inactive children are included. Each group is a hitbox's parent, so hitboxes sharing a
        // parent list it repeatedly.
        hitBoxes = GetComponentsInChildren<HitBox>(true);

        hitBoxGroups = new Transform[hitBoxes.Length];

        for (int i = 0; i < hitBoxes.Length; i++)
        {
            hitBoxGroups[i] = hitBoxes[i].transform.parent;
        }
    }

    public virtual void Initialize(Entity entity)
    {
        this.ownerEntity = entity;

        for (int i = 0; i < hitBoxes.Length; i++)
        {
            HitBox hitbox = hitBoxes[i];
            hitbox.owner = ownerEntity;

            hitbox.HitTargetEvent -= OnHitBoxHitTarget;
            hitbox.HitTargetEvent += OnHitBoxHitTarget;
        }
    }

    public void ToggleHitBoxGroups(bool active)
    {
        // Null entries are skipped. Toggling a parent switches every hitbox beneath it.
        for (int i = 0; i < this.hitBoxGroups.Length; i++)
        {
            if (this.hitBoxGroups[i] == null)
            {
                continue;
            }

            this.hitBoxGroups[i].gameObject.SetActive(active);
        }
    }

    protected virtual Vector3 CalculateHitboxHitForce(HitBox hitbox, bool isTargetHurt)
    {
        // Example: force (10,0,0) with a blocked multiplier of 0.3 gives (3,0,0).
        float forceMultiplier = (isTargetHurt) ? 1f : hitbox.forceMultiplierIfBlocked;
        Vector3 force = hitbox.GetHitForce() * forceMultiplier;

        if (hitboxHitForcePostProcessor != null)
        {
            force = this.hitboxHitForcePostProcessor(force, hitbox);
        }

        return force;
    }

    protected virtual void OnHitBoxHitTarget(HitBox hitbox, Entity target)
    {
        if (this.PreHitTargetEvent != null)
        {
            this.PreHitTargetEvent(hitbox, target);
        }

        // Apply damage
        int damage = Mathf.RoundToInt(hitbox.damage * this.ownerEntity.attackMultiplier);
        target.ApplyDamage(damage, target.transform.position, this.ownerEntity, hitbox.breakDefense, hitbox.hurtDuration);

        // Apply status ailment after damage has been applied
        bool isTargetHurt = target.isHurt;

        if (isTargetHurt && hitbox.statusAilments != null && hitbox.statusAilments.Count > 0 && target.statusEffectController != null)
        {
            for (int i = 0; i < hitbox.statusAilments.Count; i++)
            {
                target.statusEffectController.AddStatusAilment(hitbox.statusAilments[i], hitbox.statusAilmentDuration);
            }
        }

        // Calculate force to apply
        Vector3 hitForce = this.CalculateHitboxHitForce(hitbox, isTargetHurt);

        // Apply force to target
        target.AddForce(hitForce, ForceMode.Force);

        // Spawn effect
        if (isTargetHurt || target.isDestroyed)
        {
            if (hitbox.hitEffectPrefab != null)
            {
                Quaternion rotation = Quaternion.identity;

                if (hitbox.hitEffectFollowHitDirection)
                {
                    // Points the effect from the attacker toward the target.
                    Vector3 direction = target.transform.position - this.ownerEntity.transform.position;
                    rotation = Quaternion.LookRotation(direction);
                }

                ObjectPool.Spawn(hitbox.hitEffectPrefab, target.transform.position, rotation);
            }
        }
        else
        {
            if (hitbox.blockEffectPrefab != null)
            {
                ObjectPool.Spawn(hitbox.blockEffectPrefab, target.transform.position, Quaternion.identity);
            }
        }

        if (this.PostHitTargetEvent != null)
        {
            this.PostHitTargetEvent(hitbox, target);
        }
    }
}
