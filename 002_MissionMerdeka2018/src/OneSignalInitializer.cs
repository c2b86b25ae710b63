using UnityEngine;

/// <summary>
/// One signal initializer.
/// </summary>
public class OneSignalInitializer : MonoBehaviour
{
}
