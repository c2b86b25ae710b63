/*
 * Handles wall leaps for WallLeapTrigger targets. CanInteract accepts only such triggers and, when
 * the trigger requires it, checks that the player faces the wall. Pressing the button leaps,
 * optionally pushes the player toward the surface, and spawns an effect; releasing the button ends
 * the interaction.
 */
using UnityEngine;

public class WallLeapInteractionHandler : InteractableObjectHandler
{
    public Transform leapEffectPrefab;

    public Vector3 leapEffectOffset = Vector3.zero;

    /// <summary>
    /// Upper bound on the dot product of the player's forward and the surface normal; -0.7 requires
    /// facing into the wall within about 45 degrees of head-on.
    /// </summary>
    public float maxWallSurfaceDotProduct = -0.7f;

    public override bool CanInteract(InteractableObject target) {
        WallLeapTrigger wallLeapTrigger = target as WallLeapTrigger;
        if (wallLeapTrigger == null)
        {
            return false;
        }

        Transform playerTransform = playerEntity.transform;

        // Player faces against surface to leap?
        if (wallLeapTrigger.shouldFaceAgainstSurface) {
            Vector3 forward = playerTransform.forward;
            float dot = Vector3.Dot(forward, wallLeapTrigger.surfaceNormal);
            // Example: facing straight into the wall gives a dot of -1 and is accepted; facing
            // along the wall gives 0 and is rejected.
            if (dot > maxWallSurfaceDotProduct)
            {
                // Player must go against the surface
                return false;
            }
        }

        return base.CanInteract(target);
    }

    public override void OnInteractionButtonDown() {
        WallLeapTrigger wallLeapTrigger = target as WallLeapTrigger;
        if (wallLeapTrigger == null)
        {
            return;
        }

        playerEntity.characterController.WallLeap(wallLeapTrigger.jumpHeight);

        // Add force to snap player closer to surface
        if (wallLeapTrigger.shouldFaceAgainstSurface) {
            // The force points opposite the surface normal, toward the wall, and is scaled by
            // snapForce.
            Vector3 forceVelocity = -wallLeapTrigger.surfaceNormal * wallLeapTrigger.snapForce;
            playerEntity.characterController.AddForce(forceVelocity);
        }

        SpawnLeapEffect();
    }

    public override void OnInteractionButtonPressed() {
  
    }

    public override void OnInteractionButtonUp() {
        EndInteraction();
    }

    private void SpawnLeapEffect() {
        if (leapEffectPrefab == null) {
            return;
        }

        Vector3 position = playerEntity.transform.position + playerEntity.statusEffectController.GetPositionOffset(StatusEffectPositionAnchor.Bottom) + leapEffectOffset;
        ObjectPool.Spawn(leapEffectPrefab, position);
    }
}
