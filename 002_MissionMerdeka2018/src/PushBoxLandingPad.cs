/*
 * Switch that is on while a pushable box sits fully within the pad area. Only colliders with a
 * PushableObject component on the same object are tracked. They are checked again while any stays
 * in the trigger and when one leaves.
 */
using UnityEngine;
using System.Collections.Generic;

public class PushBoxLandingPad : Switch
{
    public Collider padAreaCollider;
    public Renderer switchRenderer;

    public Material switchMaterialOff;
    public Material switchMaterialOn;

    List<Collider> triggerColliders = new List<Collider>();

    /// <summary>
    /// Works on axis-aligned bounds: both the min and max corners of a box's bounds must be inside
    /// the pad bounds, so one box fully inside turns the switch on.
    /// </summary>
    private void CheckCollidersWithinPadArea()
    {
        bool isSwitchOn = false;
        for(int i = 0; i < triggerColliders.Count; i++)
        {
            var triggerCollider = triggerColliders[i];

            if(triggerCollider == null)
            {
                triggerColliders.RemoveAt(i);
                i--;
                continue;
            }

            Bounds padBounds = padAreaCollider.bounds;
            Bounds colliderBounds = triggerCollider.bounds;
            if(padBounds.Contains(colliderBounds.min) && padBounds.Contains(colliderBounds.max))
            {
                isSwitchOn = true;
                break;
            }
        }

        // Assigned on every check, even when no box qualifies, so a box sliding partly off turns
        // the switch off.
        this.isOn = isSwitchOn;
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        if(triggerColliders.Contains(otherCollider))
            return;

        var pushableObject = otherCollider.GetComponent<PushableObject>();
        if(pushableObject != null)
            triggerColliders.Add(otherCollider);
    }

    private void OnTriggerStay(Collider otherCollider)
    {
        if(triggerColliders.Count == 0)
            return;

        // Runs for each collider staying in the trigger, so each check covers all tracked boxes.
        CheckCollidersWithinPadArea();
    }

    private void OnTriggerExit(Collider otherCollider)
    {
        if(triggerColliders.Contains(otherCollider))
        {
            triggerColliders.Remove(otherCollider);

            CheckCollidersWithinPadArea();
        }
    }

    protected override void OnValueChanged()
    {
        base.OnValueChanged();

        switchRenderer.material = isOn ? switchMaterialOn : switchMaterialOff;
    }
}
