using UnityEngine;

/// <summary>
/// Opens the door for openDuration, then closes it for closedDuration, over and over while
/// enabled.
/// </summary>
public class DoorOnOffCycleTimer : MonoBehaviour
{
    public Door door;
    public float openDuration = 2f;
    public float closedDuration = 2f;

    private float elapsedTime;

    private void Update()
    {
        if (door == null)
        {
            return;
        }

        elapsedTime += Time.deltaTime;

        float duration = door.isOpened ? openDuration : closedDuration;
        if (elapsedTime >= duration)
        {
            elapsedTime = 0f;
            door.isOpened = !door.isOpened;
        }
    }
}
