using UnityEngine;

/// <summary>
/// Sets door to isOpened when a player enters the trigger.
/// </summary>
public class DoorTrigger : MonoBehaviour
{
    public Door door;
    public bool isOpened = true;

    private void OnTriggerEnter(Collider otherCollider)
    {
        if (door != null && otherCollider.GetComponent<PlayerEntity>() != null)
        {
            door.isOpened = isOpened;
        }
    }
}
