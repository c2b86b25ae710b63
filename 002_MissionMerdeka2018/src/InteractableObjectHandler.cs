/*
 * Base component for per-player interaction handlers. It finds its PlayerEntity on Awake and uses
 * CanInteract to decide whether to accept a target. StartInteraction links target and handler in
 * both directions, and EndInteraction and ForceEndInteraction clear the flag and the target's
 * back-reference. Subclasses implement the button callbacks.
 */
using UnityEngine;

public abstract class InteractableObjectHandler : MonoBehaviour {
    public PlayerEntity playerEntity;

    #region Settings

    public string targetType;

    #endregion


    #region Public Properties

    public InteractableObject target { get; set; }

    public bool isInteracting { get; set; } = false;

    #endregion


    #region Events

    public abstract void OnInteractionButtonDown();

    public abstract void OnInteractionButtonPressed();

    public abstract void OnInteractionButtonUp();

    #endregion

    public bool canPushAndGrab = true;

    /// <summary>
    /// Searches at most two levels up, first the parent and then the grandparent; if neither has a
    /// PlayerEntity, playerEntity stays null.
    /// </summary>
    private void Awake() {
        // Try searching entity parent if not assigned, i.e. for controlled entities.
        if (playerEntity == null)
        {
            if (transform.parent != null)
            {
                playerEntity = transform.parent.GetComponent<PlayerEntity>();

                // Maybe pushable is a child of player, search player parent
                if (playerEntity == null)
                {
                    if (transform.parent.parent != null)
                    {
                        playerEntity = transform.parent.parent.GetComponent<PlayerEntity>();
                    }
                }
            }
        }
    }

    #region Public Methods

    /// <summary>
    /// Returns true if target can be interacted by this <see cref="InteractableObjectHandler"/>.
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public virtual bool CanInteract(InteractableObject target) {
        // The target can refuse first, then this handler's canPushAndGrab setting rejects
        // grab-and-push targets; for example, a PushableObject with canPush true is refused when
        // canPushAndGrab is false.
        if (!target.CanInteract(this)) {
            return false;
        }

        if (target.CanGrabAndPush() && !canPushAndGrab) {
            return false;
        }

        return true;
    }

    public virtual void StartInteraction(InteractableObject target) {
        isInteracting = true;
        this.target = target;
        target.handler = this;
    }

    public virtual void EndInteraction() {
        isInteracting = false;
        // Only the target's back-reference is cleared; the handler's own target property keeps its
        // value.
        target.handler = null;
    }

    public virtual void ForceEndInteraction()
    {
        isInteracting = false;

        target.handler = null;
    }

    #endregion

}
