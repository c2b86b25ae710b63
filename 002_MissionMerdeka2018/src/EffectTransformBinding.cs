/*
 * Lets an effect play in world space for a set time and then return to where it was placed. On
 * enable it may unparent itself, saving the parent and local pose only the first time. Update
 * counts elapsed time, and once that passes duration it restores the parent and pose and
 * deactivates the object.
 */
using UnityEngine;

public class EffectTransformBinding : MonoBehaviour
{
    public float duration = 0;

    public bool detachParentOnEnable;

    private Transform parent;
    private Vector3 originalPosition;
    private Quaternion originalRotation;
    private Vector3 originalScale;

    private float elapsed;

    private void OnEnable()
    {
        if (detachParentOnEnable)
        {
            if (parent == null)
            {
                parent = transform.parent;
                originalPosition = transform.localPosition;
                originalRotation = transform.localRotation;
                originalScale = transform.localScale;
            }

            // Detach from parent
            transform.SetParent(null);
        }
    }

    private void Update()
    {
        elapsed += Time.deltaTime;

        if (elapsed > duration)
        {
            elapsed = 0;

            if (parent != null)
            {
                transform.SetParent(parent);
                transform.localPosition = originalPosition;
                transform.localRotation = originalRotation;
                transform.localScale = originalScale;
            }

            Debug.Log(parent);

            gameObject.SetActive(false);
        }
    }
}
