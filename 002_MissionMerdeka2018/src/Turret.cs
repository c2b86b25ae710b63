/*
 * Turret enemy that turns toward and fires at one current target. The target comes from a player
 * entering its trigger while it has none, or from a player who hurts it. Each frame the target is
 * dropped if it is inactive or invisible, and shots are limited by distance and by the weapon's
 * last firing time.
 */
using UnityEngine;

public class Turret : Enemy
{
	public ProjectileWeapon weapon;
	public bool freezeRotationY;
    public float firingDistance = 5;
    public float firingInterval = 0.3f;
    public float rotateSpeed = 20;
    /// <summary>
    /// ~0 sets every bit, so by default all layers block line of sight.
    /// </summary>
    public LayerMask obstacleLayers =~ 0;

    public Entity currentTarget { get; set; }

    private void Update ()
    {
        UpdateAction();
	}

    private void UpdateAction ()
    {
        // No target to attack or target is inactive
        if (!currentTarget || !currentTarget.gameObject.activeInHierarchy)
        {
            currentTarget = null;
            return;
        }
        
        // Can see target?
        if (currentTarget.invisible)
        {
            currentTarget = null;
            return;
        }

        bool shouldFire = false;

        // Is within firing range?
        Vector3 direction = currentTarget.transform.position - transform.position;
        // Squared distances avoid a square root; with a firingDistance of 5, the squared distance
        // must be under 25.
        if (direction.sqrMagnitude < Mathf.Pow(firingDistance, 2))
            shouldFire = true;

        // Fire if firing interval is reached
        if (shouldFire)
        {
            // The interval is measured against the weapon's own lastFiringTime. The turret turns
            // toward the target only while it is in range.
            if (Time.time - weapon.lastFiringTime > firingInterval)
                weapon.Fire(direction);

            // Look at the target
            LookAt(currentTarget.transform.position);
        }
    }

    public void LookAt (Vector3 targetPosition)
    {
        Vector3 direction = targetPosition - transform.position;
        if (freezeRotationY)
            direction.y = 0;

        if (direction == Vector3.zero)
            return;

        // The Lerp step is rotateSpeed times deltaTime, so 20 at a 0.02 s frame moves 40% of the
        // remaining angle.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction, Vector3.up), rotateSpeed * Time.deltaTime);
    }

    public bool IsCurrentTargetInLineOfSight ()
    {
        if (currentTarget == null)
            return false;

        Vector3 direction = currentTarget.transform.position - transform.position;
        RaycastHit raycastHit;
        // Obstacles
        if (Physics.Raycast(transform.position, direction, out raycastHit, direction.magnitude, obstacleLayers, QueryTriggerInteraction.Ignore))
        {
            if (raycastHit.transform.gameObject != currentTarget.gameObject)
                return false;
        }
        return true;
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        if (currentTarget == null)
        {
            var playerEntity = otherCollider.GetComponent<PlayerEntity>();
            if (playerEntity != null)
                currentTarget = playerEntity;
        }
    }

    public override void OnHurt (Entity attacker, bool shouldCancelAction)
    {
        base.OnHurt (attacker, shouldCancelAction);

        // Unlike trigger entry, a player who hurts the turret replaces any existing target.
        if (attacker is PlayerEntity)
            currentTarget = attacker;
    }
}
