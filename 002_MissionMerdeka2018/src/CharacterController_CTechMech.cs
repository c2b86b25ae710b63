/*
 * Extends the entity character controller for the mech. Each frame it copies the movement-input
 * flag into the mech's animator controller. When the CharacterController hits an Entity while
 * moving faster than a threshold, it pushes that entity horizontally, and harder while dashing.
 */
using UnityEngine;

public class CharacterController_CTechMech : EntityCharacterController
{
    private AnimatorController_CTechMech _mechAnimatorController;

    public float minSpeedToApplyContactPushForce = 1;
    public float contactPushForce = 30;
    public float contactPushForceMultiplierWhileDashing = 1.5f;

    /// <summary>
    /// The cast is cached on first use; the base animator controller must be an
    /// AnimatorController_CTechMech, or this returns null and Update fails.
    /// </summary>
    public AnimatorController_CTechMech mechAnimatorController
    {
        get
        {
            if (_mechAnimatorController == null)
            {
                _mechAnimatorController = playerAnimatorController as AnimatorController_CTechMech;
            }
            return _mechAnimatorController;
        }
    }

    protected override void Update()
    {
        // The base Update runs first, so hasMovementInput is up to date before it is copied.
        base.Update();

        mechAnimatorController.hasMovementInput = hasMovementInput;
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Compares squared values to avoid a square root: with the default of 1, the push applies
        // only when sqrMagnitude exceeds 1.
        if (velocity.sqrMagnitude > Mathf.Pow(minSpeedToApplyContactPushForce, 2))
        {
            Entity hitEntity = hit.collider.GetComponent<Entity>();
            if (hitEntity != null)
            {
                // With the defaults the force is moveDirection × 30, or × 45 while dashing; y is
                // zeroed so the push never lifts or presses the target.
                var pushForce = hit.moveDirection * contactPushForce;
                if (isDashing)
                {
                    pushForce *= contactPushForceMultiplierWhileDashing;
                }
                pushForce.y = 0;
                hitEntity.AddForce(pushForce, ForceMode.Force);
            }
        }
    }
}
