using System;

/// <summary>
/// How the main camera is shaken: for duration seconds, strength units far, vibrato shakes;
/// isIndependentUpdate keeps it running while time is scaled or paused.
/// </summary>
[Serializable]
public class CameraShakeSettings
{
    public float duration = 0.5f;
    public float strength = 1f;
    public int vibrato = 10;
    public bool isIndependentUpdate;
}
