using UnityEngine;

public sealed class GameTime
{
    /// <summary>
    /// About one 30 fps frame. A 0.1 s hitch counts as 0.0333 s, so game time falls behind real
    /// time during hitches.
    /// </summary>
    public const float MaxDeltaTime = 0.03333333f;

    #region Properties

    /// <summary>
    /// The clamped delta time. Should be used over Time.deltaTime.
    /// </summary>
    public static float deltaTime
    {
        get { return Mathf.Min(Time.deltaTime, MaxDeltaTime); }
    }

    /// <summary>
    /// The clamped unscaled delta time. Should be used over Time.unscaledDeltaTime.
    /// </summary>
    public static float unscaledDeltaTime
    {
        get { return Mathf.Min(Time.unscaledDeltaTime, MaxDeltaTime); }
    }

    #endregion

    public static float ClampDeltaTime(float deltaTime)
    {
        return Mathf.Min(deltaTime, MaxDeltaTime);
    }
}
