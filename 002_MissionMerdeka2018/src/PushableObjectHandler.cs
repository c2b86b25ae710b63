using UnityEngine;

/// <summary>
/// Handles player entity's pushable object action.
/// </summary>
public class PushableObjectHandler : InteractableObjectHandler
{
    #region Public
    /// <summary>
    /// Used to toggle model and animation when pushing and pulling.
    /// </summary>
    public EntitySubstitute entitySubstituteWhilePushing;
    #endregion

    #region Privates & Protected
    /// <summary>
    /// Players's closest handle to target object.
    /// </summary>
    private Transform nearestHandle = null;

    /// <summary>
    /// Try pulling or pushing once player reached nearest handle.
    /// </summary>
    private bool playerReachedHandle = false;
    #endregion

    #region Interaction Config
    /// <summary>
    /// Player can't pull or push unless they reached handle.
    /// This also stops automatically detaching when player distance apart from target.
    /// </summary>
    public float distanceApartToEndInteraction = 0.2f;

    /// <summary>
    /// Entity stops pushing the object constantly when the object is falling, e.g. leaving ledge.
    /// </summary>
    public float fallSpeedToEndInteraction = -0.1f;

    /// <summary>
    /// Entity can interact with the <see cref="PushableObject"/> only if its <see cref="PushableObject.weight"/> is below this value.
    /// </summary>
    public float maxPushableWeight = 1.0f;
    #endregion

    #region Snap Config
    /// <summary>
    /// Extra distance beyond the player's radius between player and handle when snapped.
    /// </summary>
    public float snapPositionOffset = 0.1f;

    /// <summary>
    /// Speed at which the player moves and turns towards the handle.
    /// </summary>
    public float snapSpeed = 20.0f;

    /// <summary>
    /// Distance in which player can interact with the handle.
    /// </summary>
    public float snapApproximateDistance = 0.1f;

    /// <summary>
    /// This prevents player snapping to wrong rotation even after they passed handle.
    /// </summary>
    public float snapApproximateDot = 0.98f;
    #endregion

    /// <summary>
    /// Player can't pull or push an object if an obstacle is obstructing before the snap position.
    /// </summary>
    public LayerMask obstacleLayers = -1;

    private void Update() {
        if (isInteracting) {
            if (target == null || !target.gameObject.activeInHierarchy) {
                EndInteraction();
            }
        }
    }

    public override bool CanInteract(InteractableObject target) {
        if (!base.CanInteract(target)) {
            return false;
        }

        // Cast assumes this handler only receives PushableObject targets; anything else throws.
        PushableObject pushableObject = (PushableObject)target;
        if (!playerEntity.playerCharacterController.isGrounded) {
            // Can't pickup or push Pushables off the ground
            return false;
        }

        if (pushableObject.IsFalling()) {
            return false;
        }

        // Pushables should't be too heavy for player to handle
        if (pushableObject.weight > maxPushableWeight) {
            return false;
        }

        // Validate handle
        nearestHandle = FindNearestHandle(pushableObject, playerEntity.transform, playerEntity.playerCharacterController.radius);
        if (nearestHandle == null) {
            return false;
        }

        return true;
    }

    public override void StartInteraction(InteractableObject target) {
        if (isInteracting) {
            return;
        }

        base.StartInteraction(target);

        // Interact
        playerEntity.playerCharacterController.canMove = false;
        playerEntity.playerCharacterController.canJump = false;
        playerEntity.playerCharacterController.canRotate = false;
        // Stops residual motion so the snap toward the handle starts from rest.
        playerEntity.playerCharacterController.Stop();

        playerEntity.playerCharacterController.StartPushOrPulling();

        playerReachedHandle = false;
    }

    public override void EndInteraction() {
        if (!isInteracting) {
            return;
        }

        base.EndInteraction();

        if (target != null) {
            PushableObject pushableObject = (PushableObject)target;

            // Objects that cannot fall go back to kinematic so the player cannot shove them
            // without holding a handle.
            if (!pushableObject.canFall) {
                // False by default, should stay unmovable. Becomes movable after push/pulling starts.
                pushableObject.attachedRigidbody.isKinematic = true;
            }
        }

        playerEntity.playerCharacterController.canMove = true;
        playerEntity.playerCharacterController.canJump = true;
        playerEntity.playerCharacterController.canRotate = true;
        playerEntity.playerCharacterController.lockMovementDirection = false;
        // Restores the mover that pushing turns off.
        playerEntity.playerCharacterController.updateMover = true;


        playerEntity.playerCharacterController.EndPushOrPulling();
        // Assumes entitySubstituteWhilePushing is assigned; a missing reference throws on every
        // end.
        entitySubstituteWhilePushing.gameObject.SetActive(false);

        nearestHandle = null;

        playerReachedHandle = false;
    }

    public override void OnInteractionButtonDown() {

    }

    public override void OnInteractionButtonPressed() {
        // Validate target
        if (target == null || !target.gameObject.activeInHierarchy || nearestHandle == null) {
            EndInteraction();
            return;
        }

        PushableObject pushableObject = (PushableObject)target;

        // If target is falling, e.g. leaving ledge, detach from player
        if (pushableObject.IsFalling()) {
            EndInteraction();
            return;
        }

        // Validate player
        if (!playerEntity.playerCharacterController.isGrounded) {
            // Can't pickup or push grabbable objects off the ground
            EndInteraction();
            return;
        }

        if (playerReachedHandle) {
            Vector3 snapPosition = GetHandleSnapPosition(nearestHandle, playerEntity.transform, playerEntity.playerCharacterController.radius);
            // Compared squared: 0.2 apart means 0.04 squared.
            float remainingDistance = (snapPosition - playerEntity.transform.position).sqrMagnitude;
            if (remainingDistance > distanceApartToEndInteraction * distanceApartToEndInteraction) {
                // Player distance too far away from handle, stops pulling or pushing
                EndInteraction();
                return;
            }
        }

        #region Implementation

        // First frames only walk the player onto the handle; moving the object starts once the
        // snap completes.
        if (!playerReachedHandle) {
            // Go towards the handle for push/pull
            playerReachedHandle = SnapPlayerToHandle(nearestHandle, true);
        } else {
            // Can push/pull

            pushableObject.attachedRigidbody.isKinematic = false;

            // Set player to face same direction as handle
            playerEntity.playerCharacterController.canMove = true;
            playerEntity.playerCharacterController.lockMovementDirection = true;
            // Handle forward points away from the object, so the negative points into it; the
            // player may move only along that line.
            Vector3 allowedMovementDirection = -nearestHandle.forward;
            allowedMovementDirection.y = 0.0f;
            playerEntity.playerCharacterController.allowedMovementDirection = allowedMovementDirection;

            // Note: Project to XZ plane as player may be standing on slopes or uneven ground
            Vector3 inputDirection = playerEntity.playerCharacterController.desiredMovement;
            inputDirection.y = 0.0f;
            if (inputDirection == Vector3.zero) {
                // Player has stopped moving
                entitySubstituteWhilePushing.gameObject.SetActive(false);
            } else {
                // Positive dot means input points away from the object, along handle.forward,
                // which is a pull.
                float overlap = Vector3.Dot(inputDirection.normalized, nearestHandle.forward);
                if (overlap > 0.0f) {
                    // Pull
                    entitySubstituteWhilePushing.gameObject.SetActive(false);

                    playerEntity.playerCharacterController.updateMover = true;

                    // Keeps the horizontal handle-to-centre distance so the object trails the
                    // player at a fixed gap.
                    Vector3 targetCenterToPoint = pushableObject.transform.position - nearestHandle.position;
                    targetCenterToPoint.y = 0.0f;
                    float pointDistance = targetCenterToPoint.magnitude;

                    // Example: radius 0.5, offset 0.1 and distance 1 place the centre 1.6 in front
                    // of the player.
                    Vector3 playerPosition = playerEntity.transform.position + playerEntity.transform.forward * (playerEntity.playerCharacterController.radius + snapPositionOffset + pointDistance);
                    // Keeps the object's own height, so it does not sink or lift on slopes.
                    playerPosition.y = pushableObject.transform.position.y;
                    pushableObject.MoveTo(playerPosition);

                    // Animate movement
                    playerEntity.playerAnimatorController.StartPull();
                } else {
                    // Push
                    entitySubstituteWhilePushing.gameObject.SetActive(true);

                    // The player's mover is off while pushing; the object is moved and the player
                    // is pulled after it by the snap.
                    playerEntity.playerCharacterController.updateMover = false;

                    // Note: One difficulty is to maintain relative distance offset between handle (parent transform) and player
                    // while moving the transform. Above use particular method, getting the distance first, then set it every frame.
                    // Below we try constraint the input movement direction to match handle's direction, so any movements translate to
                    // movement in hand's direction only. There may be bit lag as unable to set relative distance (use rootMotion instead?)
                    Vector3 constrainMovement = Vector3.Project(inputDirection, -nearestHandle.forward);

                    pushableObject.MoveTo(pushableObject.transform.position + constrainMovement);

                    // snap false means no hard teleport; the player only eases back toward the
                    // handle.
                    SnapPlayerToHandle(nearestHandle, false);

                    // Animate movement
                    playerEntity.playerAnimatorController.StartPush();
                }
            }
        }

        #endregion
    }

    public override void OnInteractionButtonUp() {
        EndInteraction();
    }

    private Vector3 GetHandleSnapPosition(Transform handle, Transform playerTransform, float playerRadius) {
        // The snap point lies in front of the handle by player radius plus offset, so the capsule
        // just touches it.
        Vector3 handlePosition = handle.position + handle.forward * (playerRadius + snapPositionOffset);
        handlePosition.y = playerTransform.position.y;    // Use player's y position to ignore inclined walls etc
        return handlePosition;
    }

    private Transform FindNearestHandle(PushableObject target, Transform playerTransform, float playerRadius) {
        Transform nearestHandle = null;
        float minDistance = float.PositiveInfinity;
        // Handles whose path is blocked are skipped; if all are blocked the result is null and
        // interaction is refused.
        for (int i = 0; i < target.handles.Length; i++) {
            // Is pushable object handle on the way
            Transform handle = target.handles[i];
            bool obstacleDetected = true;
            {
                // Detect raycasting path towards snap position, as snap position is only the 
                // distance needed for "facing" the handle, not for "interacting".
                Vector3 snapPosition = GetHandleSnapPosition(handle, playerTransform, playerRadius);
                Vector3 pathDirection = snapPosition - playerTransform.position;
                // Sphere cast with the player's radius, so gaps narrower than the capsule count as
                // blocked; triggers are ignored.
                if (!Physics.SphereCast(playerTransform.position, playerRadius, pathDirection, out _, pathDirection.magnitude, obstacleLayers, QueryTriggerInteraction.Ignore)) {
                    obstacleDetected = false;
                }
            }

            if (obstacleDetected) {
                // Snap handle path is obstructed, do not choose
                continue;
            }

            // Distance is to the handle itself, not to its snap point.
            float distance = (handle.position - playerTransform.position).sqrMagnitude;
            if (distance < minDistance) {
                minDistance = distance;
                nearestHandle = handle;
            }
        }
        return nearestHandle;
    }

    /// <summary>
    /// Returns true if snapped reached the handle. Using <see cref="snapSpeed"/> and <see cref="snapApproximateDistance"/> to judge.
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="snap"></param>
    /// <returns></returns>
    private bool SnapPlayerToHandle(Transform handle, bool snap = true) {
        Transform playerTransform = playerEntity.transform;

        Vector3 direction = -handle.forward;
        direction.y = 0.0f;
        direction.Normalize();

        Quaternion rotation = Quaternion.LookRotation(direction, playerTransform.up);
        // Lerp factor snapSpeed times delta; above 1, for example 20 at 0.06 s, it simply lands on
        // the target.
        playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, rotation, snapSpeed * GameTime.deltaTime);

        Vector3 handlePosition = GetHandleSnapPosition(handle, playerTransform, playerEntity.playerCharacterController.radius);
        Vector3 position = Vector3.Lerp(playerTransform.position, handlePosition, snapSpeed * GameTime.deltaTime);

        playerEntity.playerCharacterController.MoveTo(position);

        // Compare distance between player position and handle position
        float remainingDistance = (handlePosition - playerTransform.position).sqrMagnitude;
        float overlap = Vector3.Dot(direction, playerTransform.forward);

        // Both conditions are needed: close enough and facing within the dot limit, so passing the
        // handle at a wrong angle does not count.
        if (remainingDistance < snapApproximateDistance * snapApproximateDistance
            && overlap > snapApproximateDot) {
            if (snap) {
                // Move to position in case player gets stuck at some point
                playerEntity.playerCharacterController.MoveTo(handlePosition);
                playerTransform.rotation = rotation;
            }
            return true;
        }

        return false;
    }
}
