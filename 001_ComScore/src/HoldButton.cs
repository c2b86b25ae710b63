/*
 * Extends Button to raise OnHoldEvent with its GameObject on every frame it stays interactable and
 * pressed, not once per press.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HoldButton : Button
{
    public event Action<GameObject> OnHoldEvent;

    public void Update()
    {
        if (interactable && this.currentSelectionState == SelectionState.Pressed)
        {
            OnHold();
        }
    }

    protected virtual void OnHold()
    {
        if (OnHoldEvent != null)
        {
            OnHoldEvent(gameObject);
        }
    }
}
