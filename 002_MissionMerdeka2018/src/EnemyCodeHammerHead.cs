/*
 * Runs a charging melee enemy that turns toward its target, charges forward for a time sized to
 * the distance, and slams the ground once close. Update runs UpdateAction, which sets velocity,
 * and then the inherited UpdateMovement. The GroundSlam coroutine holds isUnleashingGroundSlam
 * while the slam animation plays, which pauses targeting and charging. Damage comes later through
 * OnGroundSlamHit, forwarded by the animation controller. Immobilizing status effects zero
 * velocity and cancel the slam.
 */
using System.Collections;
using UnityEngine;

public class EnemyCodeHammerHead : GenericEnemy
{
    public EnemyCodeHammerHeadAnimationController animationController;
    public float accel = 10.0f;
    public float maxSpeed = 10.0f;
    public float drag = 10.0f;
    public float maxAngleToStartCharging = 10.0f;
    public Transform slamAttackEffectPrefab;
    public Vector3 slamAttackEffectOffset;
    public float slamAttackRange = 3.0f;
    public int slamAttackDamage = 5;
    public int slamAttackForce = 5;
    public LayerMask slamAttackTargetLayers = -1;

    /// <summary>
    /// Seconds of charging left. While positive, the enemy keeps accelerating along its current
    /// facing without re-aiming.
    /// </summary>
    float chargeDuration;
    bool isUnleashingGroundSlam;

    protected override void Update ()
    {
        if (isImmobilize) return;

        if (GameManager.instance.gameState != GameState.Started) return;

        base.Update ();

        UpdateAction ();
        UpdateMovement ();
    }

    protected virtual void UpdateAction ()
    {
        bool shouldMove = false;

        if (!isUnleashingGroundSlam && currentTarget != null)
        {                               
            Vector3 posDiff = currentTarget.transform.position - transform.position;
            posDiff.y = 0;
                                
            if (chargeDuration > 0)
            {
                chargeDuration -= Time.deltaTime;

                shouldMove = true;
            }
            else
            {
                float angleToFaceTarget = Vector3.Angle(posDiff, transform.forward);
                
                if (angleToFaceTarget <= maxAngleToStartCharging)
                {   
                    shouldMove = true;

                    // The time to cover the current distance at top speed. For example, 20 units
                    // at maxSpeed 10 gives a 2 second charge.
                    chargeDuration = posDiff.magnitude / maxSpeed;
                }
                else
                {
                    shouldMove = false;

                    LookAt(currentTarget.transform.position, true);
                }
            }

            // Squared lengths are compared, so slamAttackRange 3 means a squared distance of 9 or
            // less. This check also runs during a charge and ends it early.
            if (posDiff.sqrMagnitude <= Mathf.Pow(slamAttackRange, 2))
            {
                shouldMove = false;
                chargeDuration = 0;

                // GroundSlam sets isUnleashingGroundSlam before its first yield, so the next
                // frame's guard keeps a second coroutine from starting.
                StartCoroutine(GroundSlam());
            }
        }

        if (shouldMove)
        {
            velocity += transform.forward * accel * GameTime.deltaTime;
            
            if (velocity.sqrMagnitude > maxSpeed * maxSpeed)
            {
                velocity = velocity.normalized * maxSpeed;
            }
        }
        else
        {
            // Removes drag times deltaTime of the velocity each frame; drag 10 at 0.02 s removes
            // 20 percent. When that product exceeds 1 the subtraction would overshoot, so velocity
            // becomes zero instead.
            Vector3 slowdownVelocity = velocity * drag * GameTime.deltaTime;

            if (slowdownVelocity.sqrMagnitude > velocity.sqrMagnitude)
            {
                velocity = Vector3.zero;                    
            }
            else
            {
                velocity -= slowdownVelocity;
            }
        }
    }

    IEnumerator GroundSlam ()
    {
        isUnleashingGroundSlam = true;

        animationController.GroundSlam();

        // Waits one frame so the Play request has taken effect before the state is checked.
        yield return null;

        while (animationController.IsPlayingGroundSlamAnimation())
        {
            yield return null;
        }

        isUnleashingGroundSlam = false;
    }

    public void CancelGroundSlam ()
    {
        isUnleashingGroundSlam = false;
        animationController.CancelGroundSlam();
    }

    public void OnGroundSlamHit ()
    {
        // The damage radius equals the range that starts the slam, and trigger colliders are
        // ignored.
        Collider[] overlappedColliders = Physics.OverlapSphere(transform.position, slamAttackRange, slamAttackTargetLayers, QueryTriggerInteraction.Ignore);

        if (overlappedColliders != null && overlappedColliders.Length > 0)
        {
            for (int i = 0; i < overlappedColliders.Length; i++)
            {
                Entity entity = overlappedColliders[i].GetComponent<Entity>();

                if (entity == null) continue;

                Vector3 posDiff = entity.transform.position - transform.position;
                posDiff.y = 0;

                // Pushes each hit entity horizontally away from the enemy. An entity at the same
                // horizontal spot gets a zero vector and no push.
                Vector3 attackForceToTarget = posDiff.normalized * slamAttackForce;

                entity.ApplyDamage(slamAttackDamage, entity.transform.position, this, false, 0.1f, EntityDamageType.Heavy, attackForceToTarget, ForceMode.Impulse);
            }
        }

        if (slamAttackEffectPrefab != null)
        {
            ObjectPool.Spawn(slamAttackEffectPrefab, transform.position + slamAttackEffectOffset);
        }
    }

    protected override void OnStatusEffectAdded (StatusEffect effect)
    {
        base.OnStatusEffectAdded (effect);

        if (isImmobilize)
        {
            velocity = Vector3.zero;

            CancelGroundSlam();
        }
    }
}
