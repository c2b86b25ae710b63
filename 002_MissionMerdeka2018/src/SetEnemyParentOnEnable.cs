/*
 * Moves this object under the assigned parent transform each time it is enabled.
 */
using UnityEngine;

public class SetEnemyParentOnEnable : MonoBehaviour
{
    public const string LevelParentName = "Level/Enemies";

    public Transform parent;

    public bool parentToLevel = true;

    void OnEnable()
    {
        transform.SetParent(parent);
    }
}
