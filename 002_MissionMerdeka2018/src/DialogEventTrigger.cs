/*
 * A game event trigger whose initialization step casts the created event object to DialogEvent and
 * copies this component's dialogInfoName into it.
 */
using System;

public class DialogEventTrigger : GameEventTrigger
{
    [NonSerialized]
    public readonly string eventName = "DialogEvent";
    public string dialogInfoName;

    protected override void OnGameEventInitialization(GameEventObject eventObject)
    {
        base.OnGameEventInitialization(eventObject);
        DialogEvent dialogEvent = (DialogEvent)eventObject;
        dialogEvent.dialogInfoName = dialogInfoName;
    }
}
