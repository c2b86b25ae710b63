using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This class detects <see cref="DisguiseIdentity"/> in range and reverts the disguise
/// and trigger the reaction.
/// <para>Usage: Security cameras</para>
/// </summary>
public class DisguiseIdentityExposureTrigger : MonoBehaviour
{
    [SerializeField]
    private UnityEvent onDetected;
    [SerializeField]
    private CollisionMessageRelay detector;

    private void Start()
    {
        detector.TriggerEnterEvent += OnDetectorTriggerEnter;
    }

    /// <summary>
    /// The onDetected listeners run before the disguise is reverted, so they still see the
    /// disguised state.
    /// </summary>
    private void OnDetectorTriggerEnter(CollisionMessageRelay sender, Collider otherCollider)
    {
        DisguiseIdentity disguiseIdentity = otherCollider.GetComponent<DisguiseIdentity>();
        if (disguiseIdentity != null)
        {
            if (onDetected != null)
            {
                onDetected.Invoke();
            }
            // Colliders without a DisguiseIdentity are ignored.
            disguiseIdentity.RevertToOriginalEntity();
        }
    }
}
