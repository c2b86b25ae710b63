/*
 * Plays named cutscenes one at a time and reports when they start and finish. Play finds a
 * CutsceneObject by name and may run a transition-in through viewManager. PlayOnTransitionReady
 * then initializes the object and listens for its completion. OnCutsceneCompleted runs an optional
 * transition-out before FinishOnTransitionReady finishes the object, raises CutsceneCompletedEvent
 * and clears isPlaying. currentCutsceneObject carries the shared state through these steps, and
 * WaitForCompleted polls isPlaying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneManager : Singleton<CutsceneManager> {
    public bool isPlaying { get; private set; }

    public event Action CutsceneStartedEvent;

    public event Action CutsceneCompletedEvent;

    public CutsceneViewManager viewManager;

    public List<CutsceneObject> cutsceneObjects;

    private CutsceneObject currentCutsceneObject;

    public void Play(string cutsceneObjectName, Action actionOnReady = null) {
        // Play is ignored unless the game state is Started, and isPlaying is left as it was.
        if (GameManager.instance.gameState != GameState.Started) {
            return;
        }

        currentCutsceneObject = GetCutsceneObject(cutsceneObjectName);
        // An unknown name also returns early, but it has already cleared currentCutsceneObject.
        if (currentCutsceneObject == null) {
            return;
        }

        isPlaying = true;

        // PlayOnTransitionReady comes first in the combined delegate, so the cutscene is
        // initialized before the caller's actionOnReady runs.
        Action onReady = PlayOnTransitionReady;
        if (actionOnReady != null) {
            onReady += actionOnReady;
        }
        if (currentCutsceneObject.showTransitionOnStart) {
            viewManager.StartTransitionIn(onReady);
        } else {
            onReady();
        }
        
        // The start event fires right after the transition is requested, so with a transition-in
        // it fires before the cutscene object is initialized.
        OnCutsceneStarted();
    }

    private void PlayOnTransitionReady() {
        if (currentCutsceneObject == null) {
            return;
        }

        currentCutsceneObject.Initialize();
        // Removing the handler before adding it keeps exactly one subscription when the same
        // object is played again.
        currentCutsceneObject.CutsceneCompletedEvent -= OnCutsceneCompleted;
        currentCutsceneObject.CutsceneCompletedEvent += OnCutsceneCompleted;
    }

    /// <summary>
    /// Finishes at once if nothing is playing; otherwise it yields one frame at a time until
    /// FinishOnTransitionReady clears isPlaying.
    /// </summary>
    public IEnumerator WaitForCompleted() {
        while (isPlaying) {
            yield return null;
        }
    }

    private CutsceneObject GetCutsceneObject(string cutsceneObjectName) {
        // Linear search by GameObject name; if names repeat, the first match wins.
        for (int i = 0; i < cutsceneObjects.Count; i++) {
            if (cutsceneObjects[i].name == cutsceneObjectName) {
                return cutsceneObjects[i];
            }
        }

        return null;
    }

    private void OnCutsceneStarted() {
        if (CutsceneStartedEvent != null) {
            CutsceneStartedEvent();
        }
    }

    private void OnCutsceneCompleted() {
        currentCutsceneObject.CutsceneCompletedEvent -= OnCutsceneCompleted;

        if (currentCutsceneObject.showTransitionOnFinish) {
            viewManager.StartTransitionOut(FinishOnTransitionReady);
        } else {
            // Without a transition-out the letterbox is hidden here, because only the transition
            // coroutine would otherwise switch it off.
            viewManager.ToggleLetterbox(false);
            FinishOnTransitionReady();
        }
    }
    
    private void FinishOnTransitionReady() {
        currentCutsceneObject.Finish();
        if (CutsceneCompletedEvent != null) {
            CutsceneCompletedEvent();
        }

        isPlaying = false;
    }
}
