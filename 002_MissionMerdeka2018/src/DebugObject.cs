/*
 * Keeps its GameObject active only if ApplicationInfo.IsDebug is true at Start.
 */
using UnityEngine;

public class DebugObject : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(ApplicationInfo.IsDebug);
    }
}
