/*
 * Builds a CameraShakeSettings object from the inspector ranges at Start and passes it to the main
 * camera controller whenever Shake is called.
 */
using UnityEngine;

public class CameraShakeRandom : MonoBehaviour
{
    public FloatRange duration;
    public FloatRange strength;
    public IntRange vibrato;
    public bool isIndependentUpdate;

    private CameraShakeSettings settings;

    // Start is called before the first frame update
    private void Start()
    {
        // Shake sends settings before its own null check, so Start must have created and filled
        // the object first.
        if (settings == null)
        {
            settings = new CameraShakeSettings();
        }

        settings.duration = duration;
        settings.strength = strength;
        settings.vibrato = vibrato;
        settings.isIndependentUpdate = isIndependentUpdate;
    }

    public void Shake()
    {
        // If there is no main camera controller, the shake is skipped.
        if (Singleton<MainCameraController>.instance != null)
        {
            Singleton<MainCameraController>.instance.Shake(settings);
        }

        if (settings == null)
        {
            settings = new CameraShakeSettings();
        }

        // Refreshes three fields for the next call. isIndependentUpdate keeps the value copied at
        // Start.
        settings.duration = duration;
        settings.strength = strength;
        settings.vibrato = vibrato;
    }
}
