/*
 * Holds the names of event prefabs and wraps GameEventManager calls that fill in an event's fields
 * through the initialization callback. Level intro, tutorial and dialog requests first try a
 * prefab named after the request. They fall back to a generic prefab when the manager returns
 * null: when the specific prefab is missing, has no GameEventObject, or is a one-time event that
 * has already played. Door and switch changes always use their generic prefab.
 */
using UnityEngine;

public static class GenericGameEventPlayer
{
    private const string PrefixLevelIntroEventName = "LevelIntro_";

    public const string GenericLevelIntroEventName = "GenericLevelIntroEvent";
    public const string GenericTutorialEventName = "TutorialEvent";
    public const string GenericDialogEventName = "DialogEvent";

    public const string GadgetMenuTutorialEventName = "Tutorial_GadgetMenu";
    public const string ProceedGameUpdateEventName = "ProceedGameUpdateEvent";
    public const string ProceedStoreEventName = "ProceedStoreEvent";
    public const string CheatingDetectedEventName = "CheatingDetectedEvent";

    public const string DailyRewardEventName = "DailyRewardEvent";
    public const string PopUpMessageEvent = "PopUpMessageEvent";

    public const string GenericDoorOpenEventName = "GenericDoorOpenEvent";
    public const string GenericSwitchToggleEventName = "GenericSwitchToggleEvent";

    public static void PlayLevelIntroEvent(bool skipIntroDialog, string sceneName)
    {
        // For sceneName "Level_5" this loads "LevelIntro_Level_5".
        string eventName = PrefixLevelIntroEventName + sceneName;
        GameEventObject eventObject = Singleton<GameEventManager>.instance.PlayEvent(eventName, (obj) =>
        {
            // The prefab must carry a LevelIntroEvent component; with any other GameEventObject
            // the as cast gives null and the assignment throws.
            LevelIntroEvent levelIntroEvent = obj as LevelIntroEvent;
            levelIntroEvent.skipIntroDialog = skipIntroDialog;
        });

        if (eventObject == null)
        {
            // level intro event not found, play generic level intro event
            Singleton<GameEventManager>.instance.PlayEvent(GenericLevelIntroEventName, (obj) =>
            {
                LevelIntroEvent levelIntroEvent = obj as LevelIntroEvent;
                levelIntroEvent.skipIntroDialog = skipIntroDialog;
            });
        }
    }

    public static void PlayTutorialEvent(string tutorialName)
    {
        // Passing null skips configuration, so a prefab named after the tutorial plays with its
        // own serialized settings.
        GameEventObject eventObject = Singleton<GameEventManager>.instance.PlayEvent(tutorialName, null);

        if (eventObject == null)
        {
            // The generic tutorial learns what to show only from tutorialName, which is set here
            // before the event is queued.
            Singleton<GameEventManager>.instance.PlayEvent(GenericTutorialEventName, (obj) =>
            {
                TutorialEvent tutorialEvent = obj as TutorialEvent;
                tutorialEvent.tutorialName = tutorialName;
            });
        }
    }

    public static void PlayDialogEvent(string dialogInfoName)
    {
        GameEventObject eventObject = Singleton<GameEventManager>.instance.PlayEvent(dialogInfoName, null);

        if (eventObject == null)
        {
            // Uses the same fallback as the tutorial; the generic dialog reads dialogInfoName.
            Singleton<GameEventManager>.instance.PlayEvent(GenericDialogEventName, (obj) =>
            {
                DialogEvent dialogEvent = obj as DialogEvent;
                dialogEvent.dialogInfoName = dialogInfoName;
            });
        }
    }

    public static void PlayDoorOpenEvent(GenericDoor door, bool isOpened)
    {
        // The last argument, false, adds the event to the back of the queue instead of playing it
        // next.
        Singleton<GameEventManager>.instance.PlayEvent(GenericDoorOpenEventName, delegate (GameEventObject eventObject)
        {
            GenericDoorOpenEvent genericDoorOpenEvent = eventObject as GenericDoorOpenEvent;
            genericDoorOpenEvent.target = door;
            genericDoorOpenEvent.isOpened = isOpened;

        }, false);
    }

    public static void PlaySwitchToggleEvent(GameObject target, bool isOn)
    {
        Singleton<GameEventManager>.instance.PlayEvent(GenericSwitchToggleEventName, delegate (GameEventObject eventObject)
        {
            GenericSwitchToggleEvent genericSwitchToggleEvent = eventObject as GenericSwitchToggleEvent;
            genericSwitchToggleEvent.target = target;
            genericSwitchToggleEvent.isOn = isOn;

        }, false);
    }

    public static void PlayGadgetMenuTutorialEvent()
    {
        Singleton<GameEventManager>.instance.PlayEvent(GadgetMenuTutorialEventName, null);
    }

    public static void PlayCheatingDetectedEvent()
    {
        Singleton<GameEventManager>.instance.PlayEvent(CheatingDetectedEventName, null);
    }
}
