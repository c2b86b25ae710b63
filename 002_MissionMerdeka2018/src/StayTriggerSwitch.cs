/*
 * Fills progress while a player collider is inside the trigger and turns the switch on once it
 * reaches 1. The trigger callbacks fill the collider list, and Update drops stale entries before
 * counting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns on once a player has stayed inside its trigger for stayDuration seconds in total;
/// progress runs from 0 to 1 while someone is inside.
/// </summary>
public class StayTriggerSwitch : Switch
{
    public float stayDuration = 3f;

    public float progress { get; set; }

    private readonly List<Collider> stayingColliders = new List<Collider>();

    protected override void Update()
    {
        base.Update();

        // Walks backward so RemoveAt skips no entry; a destroyed, disabled or inactive collider
        // would otherwise keep counting as inside.
        for (int i = stayingColliders.Count - 1; i >= 0; i--)
        {
            Collider c = stayingColliders[i];
            if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
            {
                stayingColliders.RemoveAt(i);
            }
        }

        if (isOn || stayingColliders.Count == 0)
        {
            return;
        }

        // Progress is never reset, so leaving only pauses it. With stayDuration 3 at 30 fps, each
        // frame adds about 0.011, so about 90 frames turn it on. A zero duration turns it on at
        // once.
        progress = stayDuration > 0f ? Mathf.Clamp01(progress + Time.deltaTime / stayDuration) : 1f;

        if (progress >= 1f)
        {
            isOn = true;
        }
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.GetComponent<PlayerEntity>() != null && !stayingColliders.Contains(otherCollider))
        {
            stayingColliders.Add(otherCollider);
        }
    }

    private void OnTriggerExit(Collider otherCollider)
    {
        stayingColliders.Remove(otherCollider);
    }
}
