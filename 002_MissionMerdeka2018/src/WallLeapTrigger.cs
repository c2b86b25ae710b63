using UnityEngine;

public class WallLeapTrigger : InteractableObject
{
    /// <summary>
    /// Surface player will "land on" (or snap against) to initiate Wall Leap.
    /// Warning: Must also be able to interact with HERO using <see cref="InteractableObjectHandler"/>.
    /// </summary>
    public Transform surface;

    /// <summary>
    /// Height player will leap too.
    /// </summary>
    public float jumpHeight = 5.0f;

    /// <summary>
    /// If true, raycast to wall to get surface normal which
    /// constraints the player to face towards the wall.
    /// </summary>
    public bool shouldFaceAgainstSurface = true;

    /// <summary>
    /// Snap force applied to guide player towards the <see cref="surface"/>.
    /// </summary>
    public float snapForce = 10.0f;

    public Vector3 surfaceNormal {
        // The surface's forward serves as its outward normal, so the wall must be oriented with
        // forward out of it.
        get { return surface.forward; }
    }

    public Vector3 jumpVelocity {
        // Scaled along the surface's up, not world up.
        get { return surface.up * jumpHeight; }
    }
}
