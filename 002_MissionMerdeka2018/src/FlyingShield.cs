/*
 * A thrown shield projectile that flies in a fixed direction for flyingDuration seconds, then
 * heads back to its firingPoint and deactivates there. Activate detaches it from its parent and
 * picks the direction. Update sets the velocity on each frame before the Projectile base update
 * runs. Hitting another entity, or touching an obstacle layer, starts the retract early.
 * Deactivate hides the shield and reparents it under the parent saved at activation.
 */
using UnityEngine;

public class FlyingShield : Projectile
{
    public Transform firingPoint;

    public Transform targetHitEffectPrefab;
    public Transform activationEffectPrefab;
    public Transform retractedEffectPrefab;

    public float flyingSpeed = 10;
    public float retractSpeed = 5;
    public float flyingDuration = 0.5f;
    public float retractFinishedDistance = 0.5f;
    /// <summary>
    /// -1 sets every bit, so by default every layer counts as an obstacle.
    /// </summary>
    public LayerMask obstaclesLayers = -1;
    public float stunDuration = 0.5f;

    public bool isActivated { get; private set; }

    public Transform aimTarget { get; set; }

    bool isRetracking;
    float elapsedFiringTime;
    Transform originalParent;
    Vector3 flyingDirection;

    protected override void Update()
    {
        if (isRetracking == false)
        {
            // The flight timer runs only while flying. Once retracting starts, nothing switches it
            // back until the next Activate.
            elapsedFiringTime += Time.deltaTime;
            if (elapsedFiringTime >= flyingDuration)
            {
                BeginRetracking();
            }
        }

        if (isRetracking)
        {
            UpdateRetracking();
        }
        else
        {
            UpdateFlying();
        }

        base.Update();
    }

    void UpdateFlying()
    {
        velocity = flyingDirection * flyingSpeed;
    }

    void UpdateRetracking()
    {
        var toFiringPoint = firingPoint.position - transform.position;
        var squareDistanceToFiringPoint = toFiringPoint.sqrMagnitude;
        // Comparing squared distances avoids a square root: with retractFinishedDistance 0.5, the
        // shield finishes once it is within 0.25 squared units.
        if (squareDistanceToFiringPoint < Mathf.Pow(retractFinishedDistance, 2))
        {
            OnRetractFinished();
        }
        else
        {
            // The velocity is the unnormalized offset times retractSpeed, so the return slows as
            // the shield closes in: 4 units away at speed 5 gives 20 units per second.
            velocity = toFiringPoint * retractSpeed;
        }
    }

    public void Activate()
    {
        if (isActivated)
        {
            return;
        }

        isActivated = true;
        gameObject.SetActive(true);

        isRetracking = false;
        elapsedFiringTime = 0;
        velocity = Vector3.zero;
        
        originalParent = transform.parent;
        // Unparenting lets the shield fly in world space instead of moving with the thrower.
        transform.SetParent(null);
        transform.position = firingPoint.position;
        transform.rotation = firingPoint.rotation;

        if (aimTarget != null)
        {
            // The direction is fixed here; the shield does not track aimTarget after launch.
            flyingDirection = (aimTarget.position - firingPoint.position).normalized;
        }
        else
        {
            flyingDirection = firingPoint.forward;
        }

        if (activationEffectPrefab != null)
        {
            ObjectPool.Spawn(activationEffectPrefab, transform.position);
        }
    }

    public void Deactivate()
    {
        if (gameObject == null)
        {
            return;
        }

        isActivated = false;
        aimTarget = null;
        gameObject.SetActive(false);

        if (originalParent != null)
        {
            transform.SetParent(originalParent);
            transform.position = firingPoint.position;
        }
    }

    void BeginRetracking()
    {
        if (isRetracking)
        {
            return;
        }

        isRetracking = true;
    }

    void OnRetractFinished()
    {
        Deactivate();

        if (retractedEffectPrefab != null)
        {
            ObjectPool.Spawn(retractedEffectPrefab, transform.position);
        }
    }

    protected override void OnHitTarget(Entity otherEntity)
    {
        base.OnHitTarget(otherEntity);

        // Touching its own owner neither retracts the shield nor stuns anyone, and a target that
        // is already paralyzed is not stunned again.
        if (otherEntity != ownerEntity)
        {
            BeginRetracking();

            if (targetHitEffectPrefab != null)
            {
                ObjectPool.Spawn(targetHitEffectPrefab, transform.position);
            }

            if (otherEntity.statusEffectController != null && otherEntity.statusEffectController.HasEffect<StatusEffect_Paralyze>() == false)
            {
                otherEntity.statusEffectController.Add<StatusEffect_Paralyze>(stunDuration);
            }
        }
    }

    public override void TriggerEnter(Collider otherCollider, bool ignoreTriggerCollider = true)
    {
        base.TriggerEnter(otherCollider, ignoreTriggerCollider);

        // The owner's own barrier, recognized by a matching entity tag, never triggers a retract.
        if (IsOwnerBarrier(otherCollider.gameObject) == true)
        {
            return;
        }

        if(LayerHelper.ContainsLayer(obstaclesLayers, otherCollider.gameObject.layer))
        {
            BeginRetracking();
        }
    }

    bool IsOwnerBarrier(GameObject hitObject)
    {
        Barrier barrier = hitObject.GetComponent<Barrier>();
        if (barrier != null && barrier.entityTag == ownerEntity.entityTag)
        {
            return true;
        }
        return false;
    }
}
