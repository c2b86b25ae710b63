using System.Collections;
using UnityEngine;

/// <summary>
/// A view on a UI canvas. The sort order of the canvas attached to it decides which views it
/// covers.
/// </summary>
public class UIViewController : ViewController
{
    private const float AutoCloseDelay = 1f;

    /// <summary>
    /// When set, the view closes by itself a moment (one real-time second) after it is ready.
    /// </summary>
    public bool autoClose;

    private Canvas attachedCanvas;
    private int sortOrder;

    /// <summary>
    /// The view's root, under which other objects are placed to draw on it.
    /// </summary>
    public Transform view
    {
        get { return transform; }
    }

    public int attachedCanvasSortOrder
    {
        get
        {
            Canvas canvas = GetAttachedCanvas();
            return canvas != null ? canvas.sortingOrder : sortOrder;
        }
        set
        {
            sortOrder = value;
            Canvas canvas = GetAttachedCanvas();
            if (canvas != null)
            {
                canvas.sortingOrder = value;
            }
        }
    }

    protected override void OnViewReady()
    {
        base.OnViewReady();

        if (autoClose && gameObject.activeInHierarchy)
        {
            StartCoroutine(CloseAfterDelay());
        }
    }

    private IEnumerator CloseAfterDelay()
    {
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < AutoCloseDelay)
        {
            yield return null;
        }

        // Closes only if the view is still the one that was shown.
        if (viewState == ViewState.Shown)
        {
            Close();
        }
    }

    private Canvas GetAttachedCanvas()
    {
        if (attachedCanvas == null)
        {
            attachedCanvas = GetComponent<Canvas>();
        }
        return attachedCanvas;
    }
}
