using UnityEngine;
using DG.Tweening;

public class SlidingDoor_WithLightIndicator : SlidingDoor
{
    public Renderer doorLight;
    public Color doorLightColor_Opened = Color.white;
    public Color doorLightColor_Closed = Color.white;

    /// <summary>
    /// Adds a light color tween, to the open or closed color, at the start of the door sequence so
    /// it runs for the same time as the panels.
    /// </summary>
    protected override Sequence CreateAnimationSequence()
    {
        Sequence sequence = base.CreateAnimationSequence();

        if(doorLight != null)
        {
            // Animate light
            Tweener t = doorLight.material.DOColor(isOpened ? doorLightColor_Opened : doorLightColor_Closed, openDuration);
            sequence.Insert(0f, t);
        }

        return sequence;
    }
}
