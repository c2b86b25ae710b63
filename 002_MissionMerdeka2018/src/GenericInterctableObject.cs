/*
 * An interactable object whose button down, held and up callbacks are set in the inspector as
 * UnityEvents. The methods are virtual so subclasses can add behaviour.
 * GenericInterctableObjectHandler calls them while the player interacts.
 */
using UnityEngine;
using UnityEngine.Events;

public class GenericInterctableObject : InteractableObject {

    public UnityEvent onInteractionButtonDown;
    public UnityEvent onInteractionButtonPressed;
    public UnityEvent onInteractionButtonUp;

    public virtual void OnInteractionButtonDown() {
        // Each event is checked for null before Invoke, so an unassigned event does nothing.
        if (this.onInteractionButtonDown != null) {
            this.onInteractionButtonDown.Invoke();
        }
    }

    public virtual void OnInteractionButtonPressed() {
        if (this.onInteractionButtonPressed != null) {
            this.onInteractionButtonPressed.Invoke();
        }
    }

    public virtual void OnInteractionButtonUp() {
        if (this.onInteractionButtonUp != null) {
            this.onInteractionButtonUp.Invoke();
        }
    }
}
