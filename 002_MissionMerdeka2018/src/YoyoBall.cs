using UnityEngine;

/// <summary>
/// Thrown by a YoyoWeapon: flies to the target position, then back to the weapon, hitting what it
/// touches on the way, and is recycled once it is back (or when its life runs out).
/// </summary>
public class YoyoBall : Projectile
{
    public float speed = 20f;
    public float catchDistance = 0.3f;

    private YoyoWeapon weapon;
    private Vector3 targetPosition;
    private bool isReturning;

    public void Initialize(Entity ownerEntity, YoyoWeapon weapon, Vector3 targetPosition)
    {
        this.ownerEntity = ownerEntity;
        this.weapon = weapon;
        this.targetPosition = targetPosition;

        if (ownerEntity != null)
        {
            entityTag = ownerEntity.entityTag;
        }

        isReturning = false;
        elapsedTime = 0f;
        destroyOnHit = false;
        autoMove = false;
    }

    protected override void Update()
    {
        base.Update();

        if (isDestroyed || !gameObject.activeInHierarchy)
        {
            return;
        }

        Vector3 destination = targetPosition;
        if (isReturning)
        {
            if (weapon == null)
            {
                Kill(null, false);
                return;
            }
            destination = weapon.transform.position;
        }

        Vector3 offset = destination - transform.position;
        float step = speed * deltaTime;

        if (offset.magnitude <= Mathf.Max(step, catchDistance))
        {
            transform.position = destination;
            if (isReturning)
            {
                Kill(null, false);
            }
            else
            {
                isReturning = true;
            }
            return;
        }

        velocity = offset.normalized * speed;
        transform.position += velocity * deltaTime;
    }
}
