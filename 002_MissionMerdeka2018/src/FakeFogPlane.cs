/*
 * Fades a fog plane according to the main camera's height above it. Each LateUpdate sets the plane
 * material's alpha from MathHelper.Map of that height, taken between fadeDistanceMin and
 * fadeDistanceMax, onto 0 to 1, keeping the colour set in Start.
 */
using UnityEngine;
using DG.Tweening;

public class FakeFogPlane : MonoBehaviour
{
    public Renderer planeRenderer;
    public Color planeColor = Color.white;
    public float fadeDistanceMin;
    public float fadeDistanceMax = 10;

    Camera targetCamera;
    Transform targetCameraTransform;

    private void Start()
    {
        targetCamera = Camera.main;
        targetCameraTransform = targetCamera.transform;

        planeRenderer.material.color = planeColor;
    }

    private void LateUpdate()
    {
        float verticalDistance = targetCameraTransform.position.y - transform.position.y;

        Color color = planeRenderer.material.color;
        color.a = MathHelper.Map(verticalDistance, fadeDistanceMin, fadeDistanceMax, 0, 1);
        planeRenderer.material.color = color;
    }
}
