/*
 * Drives a wheeled drone toward its target position while turning its head toward the target. The
 * flamethrower opens only when the target is within attack range, in line of sight and inside the
 * head's facing cone. Once opened it burns for at least flamethrowerActivationDurationMin seconds,
 * then shuts and stays off for the cooldown.
 */
using UnityEngine;

public class EnemyCodeFlameWheeler : EnemyCodeDrone
{
    public Transform head;

    public Flamethrower flamethrower;

    public float headRotationSpeed = 10f;

    public float flamethrowerActivationDurationMin = 3f;
    public float flamethrowerCooldownDuration = 1f;

    /// <summary>
    /// Recomputed from scratch every frame in UpdateAction.
    /// </summary>
    private bool shouldActivateFlamethrower;
    private float lastFlamethrowerActivationTime;
	private float flamethrowerCooldownCountdown;

    protected override void UpdateAction()
    {
        shouldMove = false;

        shouldActivateFlamethrower = false;

        if (currentTargetPosition.HasValue)
        {
            shouldMove = true;

            LookAt(currentTargetPosition.Value);

            if (currentTarget != null)
            {
                LookAt(currentTargetPosition.Value, head, headRotationSpeed);

                Vector3 v = currentTarget.transform.position - transform.position;
                v.y = 0f;

                if (v.sqrMagnitude < attackRange * attackRange)
                {
                    if (IsTargetInLineOfSight(currentTarget.transform))
                    {
                        float dot = Vector3.Dot(v.normalized, head.forward);

                        if (dot > minAttackDirectionDot)
                        {
                            shouldActivateFlamethrower = true;
                        }
                    }
                }
            }
        }

        // A burn that has lasted longer than the minimum is shut and the cooldown starts. With 3
        // and 1, the drone burns for just over 3 s and then stays off for at least 1 s, even if
        // the target is still in view.
        if (flamethrower.isActivated && Time.time - lastFlamethrowerActivationTime > flamethrowerActivationDurationMin)
        {
            flamethrower.isActivated = false;
            flamethrowerCooldownCountdown = flamethrowerCooldownDuration;
        }

        // Keeps falling below zero while idle, so the next opening is not delayed further.
        flamethrowerCooldownCountdown -= Time.deltaTime;

        bool canOpenFlamethrower = flamethrowerCooldownCountdown <= 0;

        if (canOpenFlamethrower == false)
        {
            shouldActivateFlamethrower = false;
        }

        if (shouldActivateFlamethrower && flamethrower.isActivated == false)
        {
            flamethrower.isActivated = true;
            lastFlamethrowerActivationTime = Time.time;
        }

        UpdateVelocity();
    }

    protected override void OnStatusEffectAdded(StatusEffect effect)
    {
        base.OnStatusEffectAdded(effect);

        // Immobilizing effects shut the flamethrower at once.
        if (isImmobilize)
        {
            flamethrower.isActivated = false;
        }
    }

    protected override void OnGameCompletedOrGameOver()
    {
        base.OnGameCompletedOrGameOver();

        flamethrower.isActivated = false;
    }
}
