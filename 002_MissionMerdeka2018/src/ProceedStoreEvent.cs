/*
 * Opens ProceedStorePanel and moves ButtonStore into its view until the panel closes; Play ends at
 * once, so the queue moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProceedStoreEvent : GameEventObject
{
    public override IEnumerator Play(){
        var panel = GameObject.Find("ProceedStorePanel");
        UIViewController pauseViewController = panel.GetComponent<UIViewController>();
        pauseViewController.Show();

        GameObject buttonStore = GameObject.Find("ButtonStore");
        Transform originalParent = buttonStore.transform.parent;

        // Passing true keeps the button's world position, and making it the last sibling draws it
        // above the panel's other children.
        buttonStore.transform.SetParent(pauseViewController.view, true);
        buttonStore.transform.SetAsLastSibling();
        pauseViewController.ViewClosedEvent += () => {
            // Puts the button back under its old parent when the panel closes.
            buttonStore.transform.SetParent(originalParent, true);
        };
        yield break;
	}
}
