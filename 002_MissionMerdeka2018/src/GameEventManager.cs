/*
 * Queues game-event objects and plays them one at a time as coroutines parented under this object.
 * Events requested by name are loaded from the GameEvents Resources folder, configured by an
 * optional callback, and then added to the back of eventsQueue or placed at its front. A single
 * ProcessingEvents loop, guarded by isProcessingEvent, takes each event off the queue and plays
 * it. The name of each played event is stored as a PlayerPrefs key, so events flagged
 * playOneTimeOnly are refused later. StopCurrentEvent abandons the running event and restarts the
 * loop for the rest of the queue.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class GameEventManager : Singleton<GameEventManager>
{   
    private const string GameEventsDirectoryInResources = "GameEvents";

    private List<GameEventObject> eventsQueue = new List<GameEventObject>();

    private bool _isProcessingEvent;
    public bool isProcessingEvent
    {
        get { return _isProcessingEvent; }
        private set { _isProcessingEvent = value;}
    }

    private GameEventObject currentEventObject;
    private IEnumerator currentEventCoroutine;

    private GameEventObject CreateGameEventObject(string eventName)
    {
        // For example, eventName "TutorialEvent" loads the prefab at "GameEvents/TutorialEvent".
        string prefabPath = GameEventsDirectoryInResources + "/" + eventName;
        GameObject eventPrefab = Resources.Load<GameObject>(prefabPath);

        GameEventObject eventObject = null;
        if (eventPrefab != null)
        {
            eventObject = eventPrefab.GetComponent<GameEventObject>();
        }

        // Returns null when the prefab is missing or has no GameEventObject component;
        // GenericGameEventPlayer uses that null to fall back to a generic event.
        if (eventObject == null)
        {
            return null;
        }

        if (eventObject.playOneTimeOnly && IsEventPlayedBefore(eventName))
        {
            return null;
        }

        GameEventObject instance = Instantiate(eventObject);
        // Renaming drops Unity's "(Clone)" suffix, so the record saved under instance.name matches
        // the key that IsEventPlayedBefore checks.
        instance.name = eventName;
        instance.transform.SetParent(transform);

        return instance;
    }

    public GameEventObject PlayEvent(string eventName, System.Action<GameEventObject> eventObjectInitialization = null, bool playImmediatelyAfterCurrentEvent = false)
    {
        GameEventObject eventObject = CreateGameEventObject(eventName);
        if (eventObject == null)
        {
            return null;
        }

        // The callback runs before the object is queued, so the field values it sets are in place
        // before Play starts.
        if (eventObjectInitialization != null)
        {
            eventObjectInitialization(eventObject);
        }

        PlayEvent(eventObject, playImmediatelyAfterCurrentEvent);

        return eventObject;
    }

    public void PlayEvent(GameEventObject eventObject, bool playImmediatelyAfterCurrentEvent = false)
    {
        // An object already waiting in the queue is not added twice; the playing event has already
        // been removed from the queue, so it can be queued again.
        if (eventsQueue.Contains(eventObject))
        {
            return;
        }

        if (playImmediatelyAfterCurrentEvent)
        {
            eventsQueue.Insert(0, eventObject);
        }
        else
        {
            eventsQueue.Add(eventObject);
        }

        eventObject.transform.SetParent(transform);

        // The loop is started by name so that StopCoroutine("ProcessingEvents") can stop it; if a
        // loop is already running, the new one exits at once and the queued event waits its turn.
        StartCoroutine("ProcessingEvents");   
    }

    private IEnumerator ProcessingEvents()
    {
        if (isProcessingEvent)
        {
            yield break;
        }

        isProcessingEvent = true;

        while (eventsQueue.Count > 0)
        {
            currentEventObject = eventsQueue[0];
            eventsQueue.RemoveAt(0);

            // Destroyed objects compare equal to null in Unity and are skipped.
            if (currentEventObject != null)
            {
                // The record is saved before the event plays, so an event stopped partway through
                // still counts as played.
                SaveEventRecord(currentEventObject.name);

                currentEventObject.OnEventStarted();

                currentEventCoroutine = currentEventObject.Play();
                yield return StartCoroutine(currentEventCoroutine);

				// At the time this event is destroyed, if currentEventObject is null, it means the event is nullified
				if (currentEventObject != null){
					currentEventObject.OnEventEnded();

					if (currentEventObject.destroyOnEnded)
					{
						Destroy(currentEventObject.gameObject);
					}

					currentEventObject = null;
				}
            }
        }

        isProcessingEvent = false;
    }

    private void SaveEventRecord(string eventName)
    {
        // Only the presence of the key matters; IsEventPlayedBefore never reads the value.
        PlayerPrefs.SetInt(eventName, 1);
    }

    /// <summary>
    /// Stops the running event's coroutine and destroys the event if destroyOnEnded is set, without
    /// calling OnEventEnded. It then restarts the loop so the events still in the queue play.
    /// </summary>
    public void StopCurrentEvent()
    {
        if (currentEventCoroutine != null)
        {
            StopCoroutine(currentEventCoroutine);
            currentEventCoroutine = null;
        }

        if (currentEventObject != null)
        {
            if (currentEventObject.destroyOnEnded)
            {
                Destroy(currentEventObject.gameObject);
            }
            currentEventObject = null;
        }

        StopProcessingEvents();

        StartCoroutine("ProcessingEvents");
    }

    public void StopProcessingEvents()
    {
        if (isProcessingEvent)
        {
            // The flag is cleared before the stop, so the next StartCoroutine("ProcessingEvents")
            // is not turned away.
            isProcessingEvent = false;

            StopCoroutine("ProcessingEvents");
        }
    }  

    public static bool IsEventPlayedBefore(string eventName)
    {
        return PlayerPrefs.HasKey(eventName);
    }

    public static void DeleteAllEventRecords()
    {
        // Records are cleared only for the names of prefabs in this folder; a key written under
        // any other name stays.
        var eventGameObjs = Resources.LoadAll<GameObject>(GameEventsDirectoryInResources);

        for (int i = 0; i < eventGameObjs.Length; i++)
        {
            var eventGameObj = eventGameObjs[i];

            PlayerPrefs.DeleteKey(eventGameObj.name);
            eventGameObjs[i] = null;
            Resources.UnloadAsset(eventGameObj);
        }
    }
}
