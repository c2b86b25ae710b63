/*
 * Forwards the interaction button phases to the current target when it is a
 * GenericInterctableObject. Any other target type is ignored without error. Releasing the button
 * always ends the interaction, after the target's up event has run.
 */
using UnityEngine;

public class GenericInterctableObjectHandler : InteractableObjectHandler {

    public override void OnInteractionButtonDown() {
        GenericInterctableObject genericInterctableObject = this.target as GenericInterctableObject;

        if (genericInterctableObject != null) {
            genericInterctableObject.OnInteractionButtonDown();
        }
    }

    public override void OnInteractionButtonPressed() {
        GenericInterctableObject genericInterctableObject = this.target as GenericInterctableObject;

        if (genericInterctableObject != null) {
            genericInterctableObject.OnInteractionButtonPressed();
        }
    }

    public override void OnInteractionButtonUp() {
        GenericInterctableObject genericInterctableObject = this.target as GenericInterctableObject;

        if (genericInterctableObject != null) {
            genericInterctableObject.OnInteractionButtonUp();
        }

        // Runs whether or not the cast worked, so a press on any target type ends when the button
        // is released.
        this.EndInteraction();
    }
}
