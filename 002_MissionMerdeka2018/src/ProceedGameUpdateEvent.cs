/*
 * Opens ProceedGameUpdatePanel and moves ButtonDownload into its view until the panel closes; Play
 * ends at once, so the queue moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProceedGameUpdateEvent : GameEventObject
{
    public override IEnumerator Play(){
        var panel = GameObject.Find("ProceedGameUpdatePanel");
        UIViewController pauseViewController = panel.GetComponent<UIViewController>();
        pauseViewController.Show();

        GameObject buttonDownload = GameObject.Find("ButtonDownload");
        Transform originalParent = buttonDownload.transform.parent;

        // Passing true keeps the button's world position, and making it the last sibling draws it
        // above the panel's other children.
        buttonDownload.transform.SetParent(pauseViewController.view, true);
        buttonDownload.transform.SetAsLastSibling();
        pauseViewController.ViewClosedEvent += () => {
            // Puts the button back under its old parent when the panel closes.
            buttonDownload.transform.SetParent(originalParent, true);
        };
        yield break;
	}
}
