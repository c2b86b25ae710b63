using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Handles player entity's grabbable object action.
/// </summary>
public class GrabbableObjectHandler : InteractableObjectHandler
{
    #region Public
    /// <summary>
    /// <see cref="PlayerActionController"/> attached to the player.
    /// </summary>
    public PlayerActionController playerActionController;

    /// <summary>
    /// <see cref="PlayerAnimatorController"/> attached to the player.
    /// </summary>
    public PlayerAnimatorController playerAnimatorController;

    /// <summary>
    /// <see cref="PlayerCostumeController"/> attached to the player.
    /// </summary>
    public PlayerCostumeController playerCostumeController;

    /// <summary>
    /// Placeholder to place the grabbable object on.
    /// </summary>
    public Transform playerObjectPlaceholder;

    /// <summary>
    /// Optional, to display trajectory line for feedback.
    /// </summary>
    public TrajectoryLine trajectoryLine;
    #endregion

    #region Privates & Protected
    /// <summary>
    /// True if target is being picked up.
    /// </summary>
    private bool isPickingUp = false;

    /// <summary>
    /// True if target is being carried.
    /// </summary>
    private bool isCarrying = false;

    /// <summary>
    /// True if target is being dropped.
    /// </summary>
    private bool isDropping = false;

    /// <summary>
    /// True if target is being thrown.
    /// </summary>
    private bool isThrowing = false;

    /// <summary>
    /// Used to detect when interaction button was released.
    /// Calling drop or throw only after interaction button is released.
    /// </summary>
    private bool interactionButtonReleased = false;
    #endregion

    #region Throw Config
    /// <summary>
    /// Throw angle when player promptly pressed the interaction button.
    /// </summary>
    public float normalThrowAngle = 30.0f;

    /// <summary>
    /// Throw force when player promptly pressed the interaction button.
    /// </summary>
    public float normalThrowForce = 50.0f;

    /// <summary>
    /// (When <see cref="EndInteraction"/>) Throw angle when player drops the target.
    /// </summary>
    public float cancelThrowAngle = 10.0f;

    /// <summary>
    /// (When <see cref="EndInteraction"/>) Throw force when player drops the target.
    /// </summary>
    public float cancelThrowForce = 30.0f;

    /// <summary>
    /// Throw source position offset from player.
    /// </summary>
    public Vector3 throwPositionOffset = Vector3.up;

    /// <summary>
    /// True to enable drop/throw.
    /// </summary>
    public bool canDropOrThrow = true;
    #endregion

    private void Start()
    {
        // These handlers are never removed, so the animator controller must not outlive this
        // handler or the callbacks will fire on a destroyed component.
        playerAnimatorController.PickUpAnimationCompletedEvent += OnPickUpAnimationCompleted;
        playerAnimatorController.DropAnimationCompletedEvent += OnDropAnimationCompleted;
        playerAnimatorController.ThrowOutAnimationEvent += OnThrowOut;
        playerAnimatorController.ThrowAnimationCompletedEvent += OnThrowAnimationCompleted;

        // Costume
        if (playerCostumeController != null)
        {
            playerCostumeController.PlayerModelSetEvent += OnPlayerModelSet;
            // Applied once immediately so the placeholder matches a model that was selected before
            // this handler subscribed.
            OnPlayerModelSet(playerCostumeController.selectedPlayerModel);
        }
    }

    private void Update()
    {
        if (isInteracting)
        {
            // A target that was destroyed or deactivated mid-carry ends the interaction, but
            // EndInteraction keeps going while IsCarryingTarget is true, and that check already
            // fails for a missing target.
            if (target == null || !target.gameObject.activeInHierarchy)
            {
                EndInteraction();
            }

            if (canDropOrThrow && trajectoryLine != null)
            {
                // The preview is drawn only while the target sits fully in hand; during pick-up,
                // drop or throw animations it is hidden.
                if (!isPickingUp && !isDropping && !isThrowing && IsCarryingTarget())
                {
                    // Debug Trajectory line
                    Vector3 origin = transform.position + playerEntity.transform.rotation * throwPositionOffset;
                    // Uses the normal throw values, so the preview matches what OnThrowOut will
                    // apply, not the softer cancel throw.
                    Vector3 force = CalculateThrowForce(normalThrowAngle, normalThrowForce);
                    List<Vector3> points = ((GrabbableObject)target).SimulateAddForce(origin, force);

                    // Can't calculate trajectory or not enough points, disable drawing
                    if (points == null || points.Count <= 1)
                    {
                        trajectoryLine.gameObject.SetActive(false);
                    }
                    else
                    {
                        trajectoryLine.gameObject.SetActive(true);
                        trajectoryLine.SetPoints(points);
                    }
                }
                else
                {
                    // Disable drawing
                    trajectoryLine.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnPlayerModelSet(PlayerModel playerModel)
    {
        if (playerModel == null)
        {
            return;
        }

        if (playerModel.grabbableObjectPlaceholder != null)
        {
            // A model without its own placeholder keeps the previous placeholder rather than
            // clearing it.
            playerObjectPlaceholder = playerModel.grabbableObjectPlaceholder;
        }
    }

    /// <summary>
    /// Is carrying target fully on hands.
    /// </summary>
    /// <returns></returns>
    private bool IsCarryingTarget()
    {
        if (target == null || !target.gameObject.activeInHierarchy)
        {
            return false;
        }

        // Parent check matters: a target detached by ThrowTarget or DetachTarget no longer counts
        // as carried even if isCarrying is still set.
        if (isCarrying && !isDropping && !isThrowing && target.transform.parent == playerObjectPlaceholder)
        {
            return true;
        }

        return false;
    }

    public override bool CanInteract(InteractableObject target)
    {
        if (!base.CanInteract(target))
        {
            return false;
        }

        // Can't pickup or push grabbable objects off the ground
        if (!playerEntity.playerCharacterController.isGrounded)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ends pick up action, or drop/throw if target is being carried.
    /// </summary>
    public override void EndInteraction()
    {
        if (!isInteracting)
        {
            return;
        }

        // Don't end interaction to keep carrying the target
        if (IsCarryingTarget())
        {
            return;
        }

        ForceEndInteraction();
    }

    public override void ForceEndInteraction()
    {
        if (!isInteracting)
        {
            return;
        }

        // Base clears isInteracting and target.handler first; target itself stays assigned so the
        // cancel throw and detach below can still use it.
        base.ForceEndInteraction();

        if (IsCarryingTarget() && canDropOrThrow)
        {
            // Tosses the held object gently instead of leaving it parented to the player;
            // ThrowTarget detaches it before the force is added.
            ThrowTarget(cancelThrowAngle, cancelThrowForce);
        }

        // Runs even after a throw; by then the parent is no longer the placeholder, so this
        // becomes a no-op.
        DetachTarget();

        // All state flags and movement locks are reset so no animation callback arriving later can
        // leave the player frozen.
        isPickingUp = false;
        isCarrying = false;
        isDropping = false;
        isThrowing = false;

        playerEntity.playerCharacterController.canMove = true;
        playerEntity.playerCharacterController.canRotate = true;
        playerEntity.playerCharacterController.canJump = true;

        playerActionController.enableSecondaryAction = true;

        playerAnimatorController.CancelCarrying();

        if (trajectoryLine != null)
        {
            trajectoryLine.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks up target if not already carrying anything.
    /// </summary>
    public override void OnInteractionButtonDown()
    {
        BeginPickUp();
    }

    public override void OnInteractionButtonPressed()
    {

    }

    public override void OnInteractionButtonUp()
    {
        if (target == null)
        {
            // Cannot proceed if target no longer exist
            EndInteraction();
            return;
        }

        // The first button-up after a pick-up only arms the release; the next press-and-release
        // performs the throw.
        if (!interactionButtonReleased)
        {
            // Detect button released immediately after pressing the interaction button to pick up target,
            // so player doesn't think they need to release button when intending to drop/throw.
            interactionButtonReleased = true;
            return;
        }

        if (!isDropping && !isThrowing && canDropOrThrow)
        {
            // Auto choose direction, use character rotation instead

            // Interaction button up event means throw object away
            if (playerEntity.playerCharacterController.hasMovementInput)
            {
                BeginThrow();
            }
            else
            {
                // Also throws the target on button up event without movement input
                BeginThrow();
            }
        }
    }

    /// <summary>
    /// Attaches target to player placeholder.
    /// </summary>
    private void AttachTarget()
    {
        GrabbableObject grabbableObject = (GrabbableObject)target;
        // Parenting to the placeholder is what IsCarryingTarget and DetachTarget use to recognise
        // a held object.
        grabbableObject.transform.SetParent(playerObjectPlaceholder);
        grabbableObject.transform.localPosition = grabbableObject.grabPositionOffset;
        grabbableObject.transform.localRotation = Quaternion.identity;

        // Made kinematic so physics does not fight the parent transform while carried.
        grabbableObject.ToggleKinematic(true);

        // Remove target from any carrier it rides on, the player carries it now.
        ObjectCarrierPassenger[] objectCarriers = target.GetComponents<ObjectCarrierPassenger>();
        if (objectCarriers != null)
        {
            foreach (ObjectCarrierPassenger objectCarrier in objectCarriers)
            {
                objectCarrier.RemoveFromCarrier();
            }
        }

        playerEntity.playerCharacterController.carriedObject = grabbableObject;
    }

    /// <summary>
    /// Detach target from player placeholder.
    /// </summary>
    private void DetachTarget()
    {
        if (target == null)
        {
            return;
        }

        // Only detaches if still parented here, so calling this twice is harmless.
        if (target.transform.parent == playerObjectPlaceholder)
        {
            GrabbableObject grabbableObject = (GrabbableObject)target;
            grabbableObject.transform.SetParent(null);

            // Face target towards player's direction
            Vector3 forward = transform.forward;
            forward.y = 0.0f;
            grabbableObject.transform.rotation = Quaternion.LookRotation(forward);

            // Physics is restored so the object can fall or take the throw force.
            grabbableObject.ToggleKinematic(false);

            playerEntity.playerCharacterController.carriedObject = null;
        }
    }

    private void BeginPickUp()
    {
        if (isCarrying)
        {
            // Already carrying
            return;
        }

        // isCarrying is set at pick-up start, so a second button-down during the animation is
        // ignored by the guard above.
        isPickingUp = true;
        isCarrying = true;
        // Reset here so the release of the same press that picked up the object does not throw it.
        interactionButtonReleased = false;

        GrabbableObject grabbableObject = (GrabbableObject)target;
        grabbableObject.BeingCarried();

        AttachTarget();

        playerAnimatorController.BeginPickUp();

        // Player is frozen until OnPickUpAnimationCompleted unlocks movement again.
        playerEntity.playerCharacterController.canMove = false;
        playerEntity.playerCharacterController.canRotate = false;
        playerEntity.playerCharacterController.canJump = false;

        playerActionController.enableSecondaryAction = false;
    }

    private void OnPickUpAnimationCompleted()
    {
        isPickingUp = false;

        playerEntity.playerCharacterController.canMove = true;
        playerEntity.playerCharacterController.canRotate = true;
        playerEntity.playerCharacterController.canJump = true;

        playerActionController.enableSecondaryAction = true;
    }

    /// <summary>
    /// Drops target just before player's position.
    /// </summary>
    private void BeginDrop()
    {
        if (isDropping)
        {
            // Already dropping
            return;
        }

        // A drop requested in the air is ignored silently; carrying continues.
        if (!playerEntity.playerCharacterController.isGrounded)
        {
            return;
        }

        isDropping = true;

        GrabbableObject grabbableObject = (GrabbableObject)target;
        grabbableObject.ToggleKinematic(false);
        grabbableObject.BeingDropped();

        playerAnimatorController.BeginDrop();

        playerEntity.playerCharacterController.canMove = false;
        playerEntity.playerCharacterController.canRotate = false;
        playerEntity.playerCharacterController.canJump = false;

        playerActionController.enableSecondaryAction = false;
    }

    private void OnDropAnimationCompleted()
    {
        isDropping = false;

        // Detach comes before EndInteraction, because while still parented EndInteraction would
        // see a carried target and return.
        DetachTarget();

        // Drop animation completed, end interaction
        EndInteraction();
    }

    /// <summary>
    /// Throws target forward along player's forward direction.
    /// </summary>
    private void BeginThrow()
    {
        if (isThrowing)
        {
            // Already throwing
            return;
        }

        if (!playerEntity.playerCharacterController.isGrounded)
        {
            return;
        }

        // The object is released later at the throw-out animation frame, not here; until then it
        // stays parented.
        isThrowing = true;

        GrabbableObject grabbableObject = (GrabbableObject)target;
        grabbableObject.BeingThrown();

        playerAnimatorController.BeginThrow();

        playerEntity.playerCharacterController.canMove = false;
        playerEntity.playerCharacterController.canRotate = false;
        playerEntity.playerCharacterController.canJump = false;

        playerActionController.enableSecondaryAction = false;
    }

    /// <summary>
    /// Calculates throw force to apply to object using throw angle and force.
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="force"></param>
    /// <returns></returns>
    private Vector3 CalculateThrowForce(float angle, float force)
    {
        Vector3 throwForward = playerAnimatorController.transform.forward;

        // Pitch up by angle on player's right axis
        throwForward = Quaternion.AngleAxis(angle, -playerEntity.transform.right) * throwForward;

        // Apply throw force
        Vector3 throwForce = throwForward * force;
        return throwForce;
    }

    /// <summary>
    /// Throws target with specified angle and force.
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="force"></param>
    private void ThrowTarget(float angle, float force)
    {
        if (target == null)
        {
            return;
        }

        // Detach first, then add force in world space
        DetachTarget();

        Vector3 throwForce = CalculateThrowForce(angle, force);

        // Add force in world space
        GrabbableObject grabbableObject = (GrabbableObject)target;
        grabbableObject.AddForce(throwForce);
    }

    /// <summary>
    /// Called when the throw-out frame of the throw animation is reached.
    /// </summary>
    private void OnThrowOut()
    {
        ThrowTarget(normalThrowAngle, normalThrowForce);
    }

    private void OnThrowAnimationCompleted()
    {
        // isThrowing is cleared and the target already detached, so EndInteraction here fully ends
        // the interaction.
        isThrowing = false;

        EndInteraction();
    }
}
