using UnityEngine;

/// <summary>
/// Main application controller.
/// </summary>
public class MainApplicationController : MonoBehaviour
{
}
