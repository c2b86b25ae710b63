/*
 * On Start, optionally reparents this object, then sets its sibling index, and optionally
 * overwrites its local position, rotation and scale.
 */
using UnityEngine;

public class SetSiblingIndexOnStart : MonoBehaviour
{
    public bool setParent;
    public Transform parent;
    public int siblingIndex;
    public bool resetLocalPosition;
    public bool worldPositionStays = true;
    public Vector3 newLocalPosition;
    public bool resetLocalRotation;
    public Vector3 newLocalAngles;
    public bool resetLocalScale;
    public Vector3 newLocalScale = Vector3.one;

    void Start()
    {
        if (setParent)
        {
            transform.SetParent(parent, worldPositionStays);
        }

        // This runs after reparenting, so the index counts among the new parent's children.
        transform.SetSiblingIndex(siblingIndex);

        if (resetLocalPosition)
        {
            // Local values are written after parenting, so they are relative to the final parent.
            transform.localPosition = newLocalPosition;
        }

        if (resetLocalRotation)
        {
            transform.localEulerAngles = newLocalAngles;
        }

        if (resetLocalScale)
        {
            transform.localScale = newLocalScale;
        }
    }
}
