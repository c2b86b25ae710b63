/*
 * Wraps one cutscene timeline. Initialize activates the object, hands the camera to the optional
 * placeholder and plays the PlayableDirector. When the director stops, CutsceneCompletedEvent
 * fires so a listener can call Finish, which reverts the camera and deactivates the object.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

public class CutsceneObject : MonoBehaviour {
    /// <summary>
    /// CutsceneManager reads both flags to decide whether a transition covers the start and the
    /// end.
    /// </summary>
    public bool showTransitionOnStart = true;

    public bool showTransitionOnFinish = true;

    public PlayableDirector playableDirector;

    public CutsceneCameraPlaceholder cameraPlaceholder;

    public event Action CutsceneCompletedEvent;

    public virtual void Initialize() {
        gameObject.SetActive(true);

        if (cameraPlaceholder != null) {
            cameraPlaceholder.Intialize();
        }
        playableDirector.Play();
        // Unsubscribing first keeps a single handler across repeated Initialize calls.
        playableDirector.stopped -= OnTimelineStopped;
        playableDirector.stopped += OnTimelineStopped;
    }

    public virtual void Finish() {
        if (cameraPlaceholder != null) {
            cameraPlaceholder.Revert();
        }
        gameObject.SetActive(false);
    }

    private void OnTimelineStopped(PlayableDirector playableDirector) {
        if (CutsceneCompletedEvent != null) {
            CutsceneCompletedEvent();
        }
    }
}
