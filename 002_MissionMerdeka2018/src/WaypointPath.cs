using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An ordered list of waypoints; when none are listed, the children are used in order.
/// </summary>
public class WaypointPath : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();

    private void Awake()
    {
        if (waypoints.Count == 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                waypoints.Add(transform.GetChild(i));
            }
        }
    }
}
