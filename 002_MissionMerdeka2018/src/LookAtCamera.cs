/*
 * Turns this object to face a camera each frame, using the main camera if none is set. A
 * lookDirectionSign of -1 points forward away from the camera instead. The up direction is either
 * the camera's up or the fixed upwards vector.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    public Camera targetCamera;
    public float lookDirectionSign = 1;

    public Vector3 upwards = Vector3.up;
    public bool followTargetCameraUpwards;

    private UnityEngine.Transform targetCameraTransform;
    private Vector3 lookUpwards;

    private void Awake()
    {
        if (targetCamera == null)
        {
            targetCamera = Camera.main;
        }

        if (targetCamera != null)
        {
            targetCameraTransform = targetCamera.transform;
        }
    }

    private void Update()
    {
        // Get look upwards
        lookUpwards = followTargetCameraUpwards ? targetCameraTransform.up : upwards;

        transform.rotation = Quaternion.LookRotation(
            (targetCameraTransform.position - transform.position) * lookDirectionSign,
            lookUpwards);
    }
}
