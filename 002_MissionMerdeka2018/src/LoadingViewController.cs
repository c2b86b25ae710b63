using UnityEngine;

/// <summary>
/// Overlay shown while data loads: its loading content shows while loading and its failed content
/// when loading failed.
/// </summary>
public class LoadingViewController : UIViewController
{
    public enum State
    {
        Normal,
        Loading,
        Failed,

        // Other names the callers use for the same states.
        Loaded = Normal,
        LoadingFinished = Normal,
        LoadingFailed = Failed,
        Error = Failed,
    }

    public GameObject loadingContent;
    public GameObject failedContent;

    public State state { get; private set; }

    public void ChangeState(State state)
    {
        this.state = state;

        if (loadingContent != null)
        {
            loadingContent.SetActive(state == State.Loading);
        }

        if (failedContent != null)
        {
            failedContent.SetActive(state == State.Failed);
        }
    }
}
