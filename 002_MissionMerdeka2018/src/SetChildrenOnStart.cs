/*
 * On Start, moves each listed transform under this one, keeping its world pose unless
 * worldPositionStays is turned off.
 */
using UnityEngine;

public class SetChildrenOnStart : MonoBehaviour
{
    public Transform[] children;
    public bool worldPositionStays = true;

    void Start()
    {
        for (var i = 0; i < children.Length; i++)
        {
            children[i].SetParent(transform, worldPositionStays);
        }
    }
}
