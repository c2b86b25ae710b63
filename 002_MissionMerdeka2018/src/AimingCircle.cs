/*
 * Moves a ground marker with the movement stick and tracks whether ground lies under it.
 * Initialize turns it along a flattened forward direction, activates it and checks ground; Update
 * moves it camera-relative each frame and rechecks; Deactivate stops it and returns it to its
 * ObjectPool.
 */
using UnityEngine;

/// <summary>
/// The ground marker aimed by the player before sending a decoy: while activated it moves with
/// the movement stick and reports whether there is ground under it.
/// </summary>
public class AimingCircle : MonoBehaviour
{
    public float moveSpeed = 6f;
    public LayerMask groundLayers = -1;
    public float groundCheckHeight = 1f;
    public float groundCheckDistance = 2f;

    public bool isActivated { get; set; }

    public bool IsGrounded { get; private set; }

    public void Initialize(Vector3 forward)
    {
        // Flattened so the marker stays upright; a straight-down forward leaves zero length and
        // keeps the old rotation.
        forward.y = 0f;
        if (forward.sqrMagnitude > 0f)
        {
            transform.rotation = Quaternion.LookRotation(forward);
        }

        isActivated = true;
        UpdateGrounded();
    }

    public void Deactivate()
    {
        isActivated = false;
        ObjectPool.Recycle(gameObject);
    }

    private void Update()
    {
        if (!isActivated)
        {
            return;
        }

        if (Singleton<GameInput>.instance != null)
        {
            Vector2 input = Singleton<GameInput>.instance.GetMovementInputAxis();
            Vector3 direction = GameInput.ConvertInputDirectionToWorldDirectionInView(input, MainCameraController.mainCameraTransform);
            transform.position += direction * moveSpeed * Time.deltaTime;
        }

        UpdateGrounded();
    }

    private void UpdateGrounded()
    {
        // The ray starts groundCheckHeight above the marker; with defaults it is 1 + 2 = 3 long,
        // so ground 1 above to 2 below counts.
        Vector3 origin = transform.position + Vector3.up * groundCheckHeight;
        IsGrounded = Physics.Raycast(origin, Vector3.down, groundCheckHeight + groundCheckDistance, groundLayers, QueryTriggerInteraction.Ignore);
    }
}
