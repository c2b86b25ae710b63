/*
 * Acts as a door target for switches: opening it lets the platform move, and closing it stops the
 * platform.
 */
using UnityEngine;

public class MovingPlatformSwitchController : GenericDoor
{
    public MovingPlatform movingPlatform;
    public bool turnOffWhenReachedWaypoint;

    /// <summary>
    /// The waypoint index at the moment of opening; it is -1 until the first opening.
    /// </summary>
    private int lastOpenedWaypointIndex = -1;

    public override bool isOpened
    {
        get
        {
            return base.isOpened;
        }

        set
        {
            base.isOpened = value;

            movingPlatform.canMove = isOpened;
            
            if (isOpened)
            {
                lastOpenedWaypointIndex = movingPlatform.waypointMover.currentWaypointIndex;
            }
        }
    }
    
    void Update()
    {
        // With turnOffWhenReachedWaypoint set, the switch closes itself once the platform sits on
        // a waypoint other than the one it was at when opened.
        if(turnOffWhenReachedWaypoint &&
            isOpened && 
            movingPlatform.reachedWaypoint && 
            movingPlatform.waypointMover.currentWaypointIndex != lastOpenedWaypointIndex)
        {
            isOpened = false;
        }
    }
}
