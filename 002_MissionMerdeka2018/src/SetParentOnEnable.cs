/*
 * Moves this object under the assigned parent each time it is enabled.
 */
using UnityEngine;

public class SetParentOnEnable : MonoBehaviour
{
    public Transform parent;

    void OnEnable()
    {
        transform.SetParent(parent);
    }
}
