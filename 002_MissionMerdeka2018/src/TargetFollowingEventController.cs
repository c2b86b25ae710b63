/*
 * Drives a follow mission. On Start it takes the player from the spawner if none is assigned,
 * hooks every alert zone to a delayed game over, and starts a coroutine. That coroutine disables
 * reviving, then checks each frame whether the player has fallen more than lostTargetDistance
 * behind the target. Straying too far ends the game one second later. Once the target's waypoint
 * mover reaches its end, the level is won two seconds later if the end is still reached.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TargetFollowingEventController : MonoBehaviour
{
    public float lostTargetDistance = 10f;

    public Transform player;
    public PlayerSpawner playerSpawner;
    public Transform target;
    public WaypointMover targetWaypointMover;
    public EnemyAlertZone[] alertZones;

    private void Start()
    {
        if (player == null && playerSpawner != null && playerSpawner.playerEntity != null)
        {
            player = playerSpawner.playerEntity.transform;
        }

        if (alertZones != null)
        {
            for (var i = 0; i < alertZones.Length; i++)
            {
                alertZones[i].onAlertOn.AddListener(OnAlertTriggered);
            }
        }

        StartCoroutine(PlayEvent());
    }

    private IEnumerator PlayEvent()
    {
        Singleton<GameManager>.instance.canReviveWhenGameOver = false;

        while (!IsTargetReachedDestination())
        {
            if (target == null || player == null)
            {
                // A missing target or player exits the loop and falls through to the 2-second wait
                // and the final end check.
                break;
            }

            var sqrDistanceToTarget = (target.position - player.position).sqrMagnitude;

            // Squared distances skip the square root; with the default 10, the limit is 100
            // squared units.
            if (sqrDistanceToTarget > Mathf.Pow(lostTargetDistance, 2))
            {
                StartCoroutine(DelayGameOver());
                yield break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(2f);

        if (IsTargetReachedDestination())
        {
            Singleton<GameManager>.instance.WinGame(true);
        }
    }

    public bool IsTargetReachedDestination()
    {
        return targetWaypointMover.reachedEnd;
    }

    private IEnumerator DelayGameOver()
    {
        yield return new WaitForSeconds(1f);
        Singleton<GameManager>.instance.GameOver();
    }

    private void OnAlertTriggered()
    {
        StartCoroutine(DelayGameOver());
    }
}
