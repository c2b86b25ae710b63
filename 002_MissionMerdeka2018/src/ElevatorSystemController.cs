/*
 * Keeps one elevator and its entrances in step. Start builds the elevator's stop-point list from
 * the entrances in array order and subscribes to the elevator and entrance events. When the
 * elevator starts moving, every door closes. When it reaches a stop, the elevator door and that
 * stop's entrance door open. Entering an entrance snaps the elevator to it with both doors open,
 * and leaving closes that entrance's door.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElevatorSystemController : MonoBehaviour
{
    public ElevatorBase elevator;
    public ElevatorEntrance[] entrances;

    void Start()
    {
        // attach event listener
        elevator.onMovementStarted.AddListener(OnElevatorMovementStarted);
        elevator.onStopPointReached.AddListener(OnElevatorStopPointReached);

        // initialize elevator stop points
        elevator.stopPoints = new List<Transform>();
        for (int i = 0; i < entrances.Length; ++i)
        {
            ElevatorEntrance entrance = entrances[i];
            elevator.stopPoints.Add(entrance.elevatorStopPoint);

            // attach event listener to entrance
            entrance.onEnter.AddListener(OnEntranceEnter);
            entrance.onExit.AddListener(OnEntranceExit);
        }
    }

    private int GetEntranceStopPointIndex(ElevatorEntrance entrance)
    {
        return elevator.GetStopPointIndex(entrance.elevatorStopPoint);
    }

    private void OnElevatorMovementStarted()
    {
        elevator.SwitchDoor(false);
        for (int i = 0; i < entrances.Length; ++i)
        {
            entrances[i].SwitchDoor(false);
        }
    }

    private void OnElevatorStopPointReached()
    {
        elevator.SwitchDoor(true);
        entrances[elevator.currentStopPointIndex].SwitchDoor(true);
    }

    private void OnEntranceEnter(ElevatorEntrance entrance)
    {
        int stopPointIndex = GetEntranceStopPointIndex(entrance);
        elevator.GoToStopPointImmediately(stopPointIndex);
        elevator.SwitchDoor(true);
        entrance.SwitchDoor(true);
    }

    private void OnEntranceExit(ElevatorEntrance entrance)
    {
        int stopPointIndex = GetEntranceStopPointIndex(entrance);
        if (elevator.currentStopPointIndex == stopPointIndex)
        {
            elevator.SwitchDoor(false);
        }
        entrance.SwitchDoor(false);
    }
}
