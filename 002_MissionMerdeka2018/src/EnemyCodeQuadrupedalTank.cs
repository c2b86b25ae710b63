/*
 * The tank fires through its shoot animation: Shoot only plays the state. The animation
 * controller's OnReadyToFire then passes the firing moment back here. While the shoot state plays,
 * movement is suppressed.
 */
using UnityEngine;

public class EnemyCodeQuadrupedalTank : EnemyCodeDrone
{       
    public TrackingProjectileWeapon[] weapons;
    public float minAngleForWalkAnimation = 5.0f;

    protected override void Shoot ()
    {
        if (animator != null) animator.Play(AnimState_Shoot);
    }

    bool IsShooting ()
    {
        return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimState_Shoot;
    }

    protected override void UpdateVelocity ()
    {
        if (IsShooting()) shouldMove = false;

        base.UpdateVelocity();
    }

    protected override void UpdateAnimator ()
    {
        bool isWalking = false;

        bool isPivoting = false;

        if (currentTarget != null)
        {
            Vector3 posDiff = currentTarget.transform.position - transform.position;

            posDiff.y = 0;

            float facingCenterAngleOnEnemy = Vector3.Angle(transform.forward, posDiff);

            if (facingCenterAngleOnEnemy > minAngleForWalkAnimation)
            {
                isPivoting = true;
            }
        }

        // Walks at speeds above 0.1 (squared 0.01). It also walks while the target is more than
        // minAngleForWalkAnimation degrees off its facing, so pivoting in place plays the walk
        // cycle.
        if (velocity.sqrMagnitude > 0.01f || isPivoting) isWalking = true;

        if (animator != null) animator.SetBool(AnimParam_Walking, isWalking);
    }

    public void OnReadyToFire ()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            // Each tracking weapon receives the current target, or null when there is none, before
            // the main weapon fires along GetFiringDirection.
            weapons[i].target = currentTarget != null ? currentTarget.transform : null;
        }

        weapon.Fire(GetFiringDirection());          
    }
}
