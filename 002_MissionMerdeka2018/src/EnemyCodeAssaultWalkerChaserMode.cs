/*
 * A walker variant that skips the inherited state machine and chases and fires on its own every
 * frame. It steers toward the current target at a speed chosen by distance band, then turns the
 * beam weapons on whenever the target is within nearAttackRange. Distances are measured on the
 * horizontal plane only. Velocity is rewritten each frame and set to zero when there is no target
 * or the target is within chaseDistanceMin.
 */
using UnityEngine;

public class EnemyCodeAssaultWalkerChaserMode : EnemyCodeAssaultWalker
{
    public float chaseDistanceMin = 3f;
    public float chaseDistanceFar = 10f;
    public float chaseSpeedNormal = 100f;
    public float chaseSpeedFar = 300f;
    public float movementAnimationSpeedMultiplierNormal = 1f;
    public float movementAnimationSpeedMultiplierFast = 2f;

    /// <summary>
    /// Left empty so no walker states are created; UpdateStateMachine below drives the behaviour
    /// directly.
    /// </summary>
    protected override void InitializeStateMachine()
    {
    }

    protected override void UpdateStateMachine()
    {
        UpdateTargetChasing();
        UpdateFiring();
    }

    private void UpdateTargetChasing()
    {
        bool isMoving = false;
        bool isMovingFast = false;

        if (this.currentTarget != null)
        {
            Vector3 direction = this.currentTarget.transform.position -
            this.transform.position;
            direction.y = 0f;
            float distanceSqr = direction.sqrMagnitude;

            // Squared distances avoid a square root. With the defaults, a target 5 away gives 25,
            // which is above 9, so the walker moves, but not above 100, so it uses
            // chaseSpeedNormal. A target 12 away gives 144 and the far speed.
            if (distanceSqr > Mathf.Pow(this.chaseDistanceMin, 2))
            {
                isMoving = true;
                isMovingFast = distanceSqr > Mathf.Pow(this.chaseDistanceFar, 2);
                float speed = isMovingFast ? this.chaseSpeedFar : this.chaseSpeedNormal;
                this.velocity = direction.normalized * speed * GameTime.deltaTime;
                this.LookAt(this.currentTarget.transform.position, true);
            }
        }

        if (!isMoving)
        {
            this.velocity = Vector3.zero;
        }

        // While not grounded the walker shows thrusters whether or not it is moving; the walk
        // cycle runs only on the ground.
        if (!this.isGrounded)
        {
            this.animationController.StopWalking();
            this.ToggleThrusters(true);
            this.ToggleGroundSparks(false);
        }
        else if (isMoving)
        {
            float multiplier = isMovingFast ? this.movementAnimationSpeedMultiplierFast : 
                this.movementAnimationSpeedMultiplierNormal;
            this.animationController.StartWalking(multiplier);
            this.ToggleGroundSparks(true);
        }
        else
        {
            this.animationController.StopWalking();
            this.ToggleGroundSparks(false);
        }
    }

    private void UpdateFiring()
    {
        bool isFiring = false;

        if (this.currentTarget != null)
        {
            Vector3 direction = this.currentTarget.transform.position -
                this.transform.position;
            direction.y = 0f;
            float distanceSqr = direction.sqrMagnitude;

            if (distanceSqr < Mathf.Pow(this.nearAttackRange, 2))
            {
                isFiring = true;
            }
        }

        if (isFiring)
        {
            this.ToggleBeamWeapons(true);
            this.UpdateBeamWeaponsAiming(this.currentTarget.transform);
        }
        else
        {
            this.ToggleBeamWeapons(false);
        }
    }
}
