using UnityEngine;

/// <summary>
/// Shakes the main camera with its settings when Shake is called, and on enable when
/// shakeOnEnable is set.
/// </summary>
public class CameraShakeBehaviour : MonoBehaviour
{
    public CameraShakeSettings settings = new CameraShakeSettings();
    public bool shakeOnEnable;

    private void OnEnable()
    {
        if (shakeOnEnable)
        {
            Shake();
        }
    }

    public void Shake()
    {
        if (Singleton<MainCameraController>.instance != null)
        {
            Singleton<MainCameraController>.instance.Shake(settings);
        }
    }
}
