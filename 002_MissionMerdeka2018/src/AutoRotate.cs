using UnityEngine;

/// <summary>
/// Spins the object by rotationSpeed degrees per second while enabled.
/// </summary>
public class AutoRotate : MonoBehaviour
{
    public Vector3 rotationSpeed = new Vector3(0f, 90f, 0f);
    public Space space = Space.Self;

    private void Update()
    {
        transform.Rotate(rotationSpeed * Time.deltaTime, space);
    }
}
