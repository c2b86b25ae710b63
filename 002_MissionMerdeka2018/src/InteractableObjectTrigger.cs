/*
 * Forwards trigger enter and exit events to the EntityActionController on the other collider,
 * passing the configured interactable object and, on enter, its collider; colliders without that
 * component are ignored.
 */
using UnityEngine;

public class InteractableObjectTrigger : MonoBehaviour {
    [SerializeField]
    private InteractableObject interactableObject;

    [SerializeField]
    private Collider interactableObjectCollider;

    private void OnTriggerEnter(Collider otherCollider) {
        EntityActionController entityActionController = otherCollider.GetComponent<EntityActionController>();
        if (entityActionController != null) {
            entityActionController.OnInteractionTriggerEnter(interactableObject, interactableObjectCollider);
        }
    }

    private void OnTriggerExit(Collider otherCollider) {
        EntityActionController entityActionController = otherCollider.GetComponent<EntityActionController>();
        if (entityActionController != null) {
            // Exit passes only the object, not the collider.
            entityActionController.OnInteractionTriggerExit(interactableObject);
        }
    }
}
