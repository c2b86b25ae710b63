/*
 * Base for interactable objects: by default any handler may interact, and the object does not
 * count as grab-and-push.
 */
using UnityEngine;

public abstract class InteractableObject : MonoBehaviour {
    /// <summary>
    /// Referenced by <see cref="InteractableObjectHandler.target"/>
    /// </summary>
    public InteractableObjectHandler handler { get; set; }

    public virtual bool CanInteract(InteractableObjectHandler handler) {
        return true;
    }

    public virtual bool CanGrabAndPush() {
        return false;
    }
}
