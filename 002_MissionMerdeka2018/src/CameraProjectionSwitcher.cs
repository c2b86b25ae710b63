using System.Collections;
using UnityEngine;

/// <summary>
/// Blends a perspective camera into an orthographic one.
/// </summary>
public static class CameraProjectionSwitcher
{
    private const float MinFieldOfView = 1f;

    /// <summary>
    /// Narrows the field of view over duration (the blend curve is t to the power blendPower),
    /// then switches to orthographic with the given size and puts the field of view back.
    /// </summary>
    public static IEnumerator SwitchOrthographic(Camera camera, float orthographicSize, float duration, float blendPower = 1f)
    {
        if (camera == null)
        {
            yield break;
        }

        float startFieldOfView = camera.fieldOfView;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Pow(Mathf.Clamp01(elapsedTime / duration), blendPower);
            camera.fieldOfView = Mathf.Lerp(startFieldOfView, MinFieldOfView, t);
            yield return null;
        }

        camera.orthographic = true;
        camera.orthographicSize = orthographicSize;
        camera.fieldOfView = startFieldOfView;
    }
}
