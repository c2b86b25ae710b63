using System;
using System.Collections;
using UnityEngine;

public enum ViewState
{
    Closed,
    Showing,
    Shown,
    Closing,

    // Other names the callers use for the same states.
    Hidden = Closed,
    Stopped = Closed,
    Idle = Closed,
    showed = Shown,
    Visible = Shown,
    Opened = Shown,
    Started = Shown,
    Ready = Shown,
    Activated = Shown,
    ActiveAndFinished = Shown,
    WillAppear = Shown,
}

/// <summary>
/// A view that is shown and closed through a transition: Show activates it (Showing) and it is
/// ready (Shown) one frame later; Close waits one frame (Closing) and then deactivates it (Closed).
/// </summary>
public class ViewController : MonoBehaviour
{
    public ViewState viewState { get; private set; }

    public event Action ViewReadyEvent;
    public event Action ViewClosedEvent;

    private Coroutine transitionCoroutine;

    protected virtual void Awake()
    {
    }

    public virtual bool CanShowView()
    {
        return viewState == ViewState.Closed || viewState == ViewState.Closing;
    }

    /// <summary>
    /// A view left active in the scene counts as open even before it was ever shown.
    /// </summary>
    public virtual bool CanCloseView()
    {
        return viewState == ViewState.Showing || viewState == ViewState.Shown
            || (viewState == ViewState.Closed && gameObject.activeSelf);
    }

    public virtual void Show()
    {
        if (!CanShowView())
        {
            return;
        }

        BeginShow();

        if (gameObject.activeInHierarchy)
        {
            transitionCoroutine = StartCoroutine(Transition(OnViewReady));
        }
        else
        {
            OnViewReady();
        }
    }

    public virtual void ShowImmediately()
    {
        if (!CanShowView())
        {
            return;
        }

        BeginShow();
        OnViewReady();
    }

    public virtual void Close()
    {
        if (!CanCloseView())
        {
            return;
        }

        StopTransition();
        viewState = ViewState.Closing;

        if (gameObject.activeInHierarchy)
        {
            transitionCoroutine = StartCoroutine(Transition(OnViewClosed));
        }
        else
        {
            OnViewClosed();
        }
    }

    public virtual void CloseImmediately()
    {
        if (viewState == ViewState.Closed && !gameObject.activeSelf)
        {
            return;
        }

        StopTransition();
        OnViewClosed();
    }

    public IEnumerator WaitForReady()
    {
        while (viewState != ViewState.Shown)
        {
            yield return null;
        }
    }

    public IEnumerator WaitForClosed()
    {
        while (viewState != ViewState.Closed)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Activates the view; subclasses set up their content after calling the base.
    /// </summary>
    protected virtual void ActivateView()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Deactivates the view; subclasses release what ActivateView took after calling the base.
    /// </summary>
    protected virtual void DeactivateView()
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnViewReady()
    {
        transitionCoroutine = null;
        viewState = ViewState.Shown;

        if (ViewReadyEvent != null)
        {
            ViewReadyEvent();
        }
    }

    protected virtual void OnViewClosed()
    {
        transitionCoroutine = null;
        // Set before deactivating, so OnDisable handlers already see the view as closed.
        viewState = ViewState.Closed;
        DeactivateView();

        if (ViewClosedEvent != null)
        {
            ViewClosedEvent();
        }
    }

    private void BeginShow()
    {
        StopTransition();

        // Showing again while closing keeps the view activated, so ActivateView is not repeated.
        bool wasClosed = viewState == ViewState.Closed;
        viewState = ViewState.Showing;

        if (wasClosed)
        {
            ActivateView();
        }
    }

    private void StopTransition()
    {
        if (transitionCoroutine != null)
        {
            StopCoroutine(transitionCoroutine);
            transitionCoroutine = null;
        }
    }

    private IEnumerator Transition(Action onFinished)
    {
        yield return null;
        onFinished();
    }
}
