using UnityEngine;

/// <summary>
/// While enabled, blowers do not push the entity it sits on.
/// </summary>
public class WindResistor : MonoBehaviour
{
}
