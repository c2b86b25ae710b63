using System;
using UnityEngine;

/// <summary>What level selection shows first on a start: the startup event its InitialGameEventsController played.</summary>
public static partial class Program
{
    /// <summary>Prints the startup event shown in level selection; a prompt is closed with its close button when
    /// <paramref name="close"/> is set, as a player who does not follow it does.</summary>
    static void ShowStartEvent(bool close)
    {
        Engine.Run(0.5f);
        GameObject download = GameObject.Find("ButtonDownload"), store = GameObject.Find("ButtonStore");
        var daily = UnityEngine.Object.FindObjectOfType<DailyRewardPanelController>();
        var popUp = UnityEngine.Object.FindObjectOfType<PopUpMessageViewController>();
        if (Shown("ProceedGameUpdatePanel"))
            Console.WriteLine("Start event: update prompt shown by InitialGameEventsController, game update button lifted onto it "
                + (download.transform.parent.name == "ProceedGameUpdatePanel") + ", update icon " + (download.GetComponent<IconNotificationGameUpdate>().icon.activeSelf ? "on" : "off"));
        else if (Shown("ProceedStorePanel"))
            Console.WriteLine("Start event: store prompt shown by InitialGameEventsController, store button lifted onto it " + (store.transform.parent.name == "ProceedStorePanel"));
        else if (daily != null && daily.viewState != ViewState.Closed)
            Console.WriteLine("Start event: daily reward shown by InitialGameEventsController");
        else if (popUp != null && popUp.viewState != ViewState.Closed)
            Console.WriteLine("Start event: pop-up message shown by InitialGameEventsController");
        else
            Console.WriteLine("Start event: none due");
        if (!close) return;
        foreach (string button in new[] { "ButtonCloseProceedGameUpdate", "ButtonCloseProceedStore" })
            if (GameObject.Find(button) != null) Scenes.Press(button);
        Engine.Run(0.5f);
    }

    static bool Shown(string panel)
    {
        GameObject go = GameObject.Find(panel);
        return go != null && go.GetComponent<UIViewController>().viewState != ViewState.Closed;
    }
}
