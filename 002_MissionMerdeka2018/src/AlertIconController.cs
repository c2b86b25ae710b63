using UnityEngine;

/// <summary>
/// Shows or hides an enemy's alert icon.
/// </summary>
public class AlertIconController : MonoBehaviour
{
    public GameObject icon;

    public void ToggleActive(bool active)
    {
        GameObject target = icon != null ? icon : gameObject;
        target.SetActive(active);
    }
}
