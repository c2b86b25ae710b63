using UnityEngine;

/// <summary>
/// Object that can be pushed/pulled by player.
/// </summary>
public class PushableObject : InteractableObject
{
    /// <summary>
    /// Player entity, used to reset position on its death.
    /// </summary>
    public Entity playerEntity;

    /// <summary>
    /// Rigidbody moved while being pushed/pulled.
    /// </summary>
    public Rigidbody attachedRigidbody;

    /// <summary>
    /// Handles to interact from. Player's forward must be same as handle's -forward
    /// to be able to interact.
    /// </summary>
    public Transform[] handles;


    /// <summary>
    /// True to respawn at original position on player death.
    /// </summary>
    public bool respawnAtOriginalPosition = false;

    /// <summary>
    /// True if object can be pushed/pulled.
    /// </summary>
    public bool canPush = true;

    #region Weight Config
    /// <summary>
    /// Weight of object, to compare with <see cref="PushableObjectHandler.maxPushableWeight"/>
    /// to check if entity is able to interact with pushable object.
    /// </summary>
    public float weight = 1.0f;
    #endregion

    #region Falling Configs

    /// <summary>
    /// True to allow object to fall under gravity. Else, rigidbody will be kinematic.
    /// </summary>
    public bool canFall = false;

    /// <summary>
    /// Entity stops pushing the object constantly when the object is falling, e.g. leaving ledge.
    /// </summary>
    public float fallSpeedToEndInteraction = -0.1f;
    #endregion

    private bool eventAdded = false;

    #region Private Variables

    private Vector3 originalPosition = Vector3.zero;
    #endregion

    /// <summary>
    /// On death the object returns to where it stood at Start, not where it was placed in the
    /// editor.
    /// </summary>
    private void Start() {
        if (respawnAtOriginalPosition) {
            originalPosition = transform.position;

            // Get player
            playerEntity = Singleton<PlayerCharactersManager>.instance.selectedPlayer;

            if (!eventAdded)
            {
                playerEntity.OnEntityDeath.AddListener(ResetToOriginalPosition);
                eventAdded = true;
            }
        }

        if (canFall) {
            EnableFalling();
        }
    }

    /// <summary>
    /// canPush also disables CanGrabAndPush, so both checks agree.
    /// </summary>
    public override bool CanInteract(InteractableObjectHandler handler) {
        if (!canPush) {
            return false;
        }

        return base.CanInteract(handler);
    }

    public virtual void MoveTo(Vector3 position) {
        if (attachedRigidbody != null) {
            // MovePosition respects interpolation and collisions; objects without a rigidbody are
            // teleported instead.
            attachedRigidbody.MovePosition(position);
        } else {
            transform.position = position;
        }
    }

    /// <summary>
    /// Returns true if pushable is falling (ledge fall) faster than a specified speed etc.
    /// </summary>
    /// <returns></returns>
    public virtual bool IsFalling() {
        if (attachedRigidbody != null) {
            // Compared to a negative threshold, so tiny downward jitter from -0.1 to 0 does not
            // count as falling.
            return attachedRigidbody.velocity.y < fallSpeedToEndInteraction;
        }
        return false;
    }

    public void ResetToOriginalPosition() {
        transform.position = originalPosition;
    }

    public override bool CanGrabAndPush() {
        return canPush;
    }

    public void EnableFalling() {
        // Inversed, to unfreeze the position y constraint
        attachedRigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;
    }
}
