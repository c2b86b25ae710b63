using UnityEngine;

/// <summary>
/// Object flasher flashes an object for a number of times.
/// </summary>
public abstract class ObjectFlasher : MonoBehaviour
{
    public float duration = 0.12f;
    /// <summary>
    /// Read by subclasses as the loop count of one flash.
    /// </summary>
    public int loops = 2;

    public void Flash()
    {
        // Uses the serialized duration, for callers that pass no argument.
        Flash(duration);
    }

    /// <summary>
    /// Play the flash effect.
    /// </summary>
    public abstract void Flash(float duration);

    /// <summary>
    /// Cancel the current flashing effect, if it's playing.
    /// </summary>
    public abstract void CancelAndReset();
}
