/*
 * Runs the cutscene transition view and switches the letterbox. Each ShowTransition coroutine
 * shows the view, waits until it reports ready, runs the callback, sets the letterbox and then
 * closes the view, so the callback's changes happen while the screen is covered. StartTransitionIn
 * leaves the letterbox on, and StartTransitionOut turns it off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneViewManager : MonoBehaviour {
    public ViewController cutsceneTransitionView;

    public GameObject letterbox;

    public void StartTransitionIn(Action actionOnReady) {
        StartCoroutine(ShowTransition(actionOnReady, true));
    }

    public void StartTransitionOut(Action actionOnReady) {
        StartCoroutine(ShowTransition(actionOnReady, false));
    }

    public void ToggleLetterbox(bool active) {
        if (letterbox != null) {
            letterbox.SetActive(active);
        }
    }

    public void ShowTransition() {
        // The parameterless form starts only when the view is idle, runs no callback and turns the
        // letterbox off.
        if (cutsceneTransitionView.viewState != ViewState.Idle) {
            return;
        }
        StartCoroutine(ShowTransition(null, false));
    }

    public IEnumerator ShowTransition(Action actionOnReady, bool showLettebox) {
        cutsceneTransitionView.Show();
        yield return StartCoroutine(cutsceneTransitionView.WaitForReady());

        if (actionOnReady != null) {
            actionOnReady();
        }

        ToggleLetterbox(showLettebox);

        cutsceneTransitionView.Close();
    }
}
