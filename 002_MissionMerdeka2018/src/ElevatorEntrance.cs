using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The landing of one elevator stop: raises onEnter and onExit as players come and go, and opens
/// or closes its door.
/// </summary>
public class ElevatorEntrance : MonoBehaviour
{
    public Transform elevatorStopPoint;
    public Door door;

    public UnityEvent<ElevatorEntrance> onEnter = new UnityEvent<ElevatorEntrance>();
    public UnityEvent<ElevatorEntrance> onExit = new UnityEvent<ElevatorEntrance>();

    public void SwitchDoor(bool isOpened)
    {
        if (door != null)
        {
            door.isOpened = isOpened;
        }
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.GetComponent<PlayerEntity>() != null)
        {
            onEnter.Invoke(this);
        }
    }

    private void OnTriggerExit(Collider otherCollider)
    {
        if (otherCollider.GetComponent<PlayerEntity>() != null)
        {
            onExit.Invoke(this);
        }
    }
}
