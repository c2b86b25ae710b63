/*
 * Shows or hides its own GameObject when ToggleActive is called.
 */
using UnityEngine;

public class InteractionIconController : MonoBehaviour
{
    public void ToggleActive(bool value)
    {
        gameObject.SetActive(value);
    }
}
