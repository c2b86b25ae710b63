/*
 * Moves the main camera under a cutscene anchor for the length of a cutscene and then hands it
 * back. Intialize saves the camera's parent and local pose, reparents the camera to
 * cameraPlaceholder at zero offset, and disables MainCameraController so it stops driving the
 * camera. Revert must follow it: it restores the parent, optionally restores the pose, and
 * re-enables the controller.
 */
using UnityEngine;

public class CutsceneCameraPlaceholder : MonoBehaviour {
    public Transform cameraPlaceholder;
    private Transform originalCameraParent;
    private Vector3 originalCameraLocalPosition;
    private Quaternion originalCameraLocalRotation;
    
    /// <summary>
    /// When false, Revert only reparents, and because SetParent keeps the world pose by default,
    /// the camera stays where the cutscene left it.
    /// </summary>
    public bool shouldRevertCameraTransform;

    public virtual void Intialize() {
        var cameraTransform = MainCameraController.instance.transform;

        originalCameraParent = cameraTransform.parent;
        originalCameraLocalPosition = cameraTransform.localPosition;
        originalCameraLocalRotation = cameraTransform.localRotation;
        // SetParent keeps the world pose here, so the two assignments below are what snap the
        // camera onto the placeholder.
        cameraTransform.SetParent(cameraPlaceholder);
        cameraTransform.localPosition = Vector3.zero;
        cameraTransform.localRotation = Quaternion.identity;

        MainCameraController.instance.enabled = false;
    }

    public virtual void Revert() {
        var cameraTransform = MainCameraController.instance.transform;
        cameraTransform.SetParent(originalCameraParent);
        if (shouldRevertCameraTransform) {
            cameraTransform.localPosition = originalCameraLocalPosition;
            cameraTransform.localRotation = originalCameraLocalRotation;
        }

        MainCameraController.instance.enabled = true;
    }
}
