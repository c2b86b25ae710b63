/*
 * Makes a collectible packet. Each packet adds itself to RayaLevelManager's total when it awakes,
 * and when the player's collider touches it the packet is killed and the collected count goes up.
 * The level manager reacts to that count. The packet's rotation and effects run only while its
 * renderer is visible, as reported by the visibility relay.
 */
using System.Collections;
using UnityEngine;

public class RayaGreenPacket : Entity
{
    public VisibilityEventRelay rendererVisibilityEventRelay;
    public AutoRotate rotator;
    public GameObject effects;

    protected override void Awake()
    {
        base.Awake();

        // Only packets that run Awake are counted, so a packet inactive at load adds nothing until
        // it is activated.
        Singleton<RayaLevelManager>.instance.totalGreenPacketCount++;

        rendererVisibilityEventRelay.BecameVisibleEvent += OnRendererVisibilityEventRelay_BecameVisible;
        rendererVisibilityEventRelay.BecameInvisibleEvent += OnRendererVisibilityEventRelay_BecameInvisible;
    }

    /// <summary>
    /// The kill comes before the count goes up.
    /// </summary>
    protected void Collect()
    {
        Kill(null, true);

        Singleton<RayaLevelManager>.instance.collectedGreenPacketCount++;
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();

        if (player != null)
        {
            Collect();
        }
    }

    void OnRendererVisibilityEventRelay_BecameVisible(VisibilityEventRelay sender)
    {
        rotator.enabled = true;
        StartCoroutine(DelayToggleEffects(true));
    }

    void OnRendererVisibilityEventRelay_BecameInvisible(VisibilityEventRelay sender)
    {
        rotator.enabled = false;
        // Starting a coroutine on an inactive object fails, so an object that became invisible
        // because it was switched off only stops rotating.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(DelayToggleEffects(false));
        }
    }

    IEnumerator DelayToggleEffects(bool active)
    {
        // The effects change waits until the end of the current frame.
        yield return new WaitForEndOfFrame();
        effects.SetActive(active);
    }
}
