/*
 * Hides its own GameObject when Start first runs, after its Awake and OnEnable.
 */
using UnityEngine;

public class DeactivateOnStart : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }
}
