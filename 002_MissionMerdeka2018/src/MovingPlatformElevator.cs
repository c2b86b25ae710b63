/*
 * Runs an elevator. When a player enters the trigger while the platform carries passengers, the
 * door closes, and after startMovingDelay seconds the platform is allowed to move. When the
 * waypoint mover reports the end, the platform stops, the door opens, and the waypoint direction
 * is reversed so the next trip runs back. Start and stop sounds and events mark each trip.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class MovingPlatformElevator : MonoBehaviour
{
    public MovingPlatform movingPlatform;
    public Door door;
    public CollisionMessageRelay elevatorTrigger;
    public UnityEvent OnElevatorStarted;
    public UnityEvent OnElevatorReachedEnd;
    public AudioSource movingSound;
    public AudioClip startSound;
    public AudioClip stopSound;
    public float startMovingDelay = 0.5f;

    protected virtual void Start()
    {
        if (elevatorTrigger != null)
        {
            elevatorTrigger.TriggerEnterEvent += OnElevatorTriggerEnter;
        }

        movingPlatform.waypointMover.ReachedEndEvent += OnMovingPlatformReachedEnd;
    }

    public void OnElevatorTriggerEnter(CollisionMessageRelay sender, Collider otherCollider)
    {
        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();

        if (player != null && movingPlatform.passengers.Count > 0)
        {
            StartElevator();
        }
    }

    public virtual void StartElevator()
    {
        // A platform that is already moving is not restarted.
        if (movingPlatform.canMove)
        {
            return;
        }

        door.isOpened = false;

        StartCoroutine(DelayStartMoving());

        if (OnElevatorStarted != null)
        {
            OnElevatorStarted.Invoke();
        }
    }

    IEnumerator DelayStartMoving()
    {
        yield return new WaitForSeconds(startMovingDelay);

        movingPlatform.canMove = true;

        AudioManager.PlaySoundOneShot(startSound);

        if (movingSound != null)
        {
            movingSound.Play();
        }
    }

    protected virtual void OnMovingPlatformReachedEnd()
    {
        // End reports that arrive while the platform is stopped are ignored, so the direction
        // flips only once per trip.
        if (!movingPlatform.canMove)
        {
            return;
        }

        movingPlatform.canMove = false;
        door.isOpened = true;
        movingPlatform.waypointMover.directionSign *= -1;

        if (OnElevatorReachedEnd != null)
        {
            OnElevatorReachedEnd.Invoke();
        }

        AudioManager.PlaySoundOneShot(stopSound);

        if (movingSound != null)
        {
            movingSound.Stop();
        }
    }
}
