/*
 * Sends a GET or form POST with Unity's WWW from a coroutine and reports the outcome as a string,
 * first to optional per-call callbacks and then to subscribers of the success and failure events.
 * Transport errors pass the WWW error text; otherwise the body goes through WebResponse.Parse, and
 * its success flag picks which path receives its data. The current WWW is the only request state:
 * it marks a request in flight, Stop disposes it to abandon the coroutine, and the progress
 * getters read from it.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

/// <summary>
/// This class allows sending and receiving without GameObject, 
/// but GameObject sometimes will be easier tool for the coroutines.
/// </summary>
public class WebRequestHandler
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    private Action<string> _RequestFailedEvent;

    public event Action<string> RequestFailedEvent
    {
#pragma warning disable 0420
        // Retries the compare-and-swap until no other thread changed the delegate between reading
        // and replacing it, so concurrent subscriptions are not lost.
        add
        {
            Action<string> snapshot = _RequestFailedEvent;
            Action<string> current;
            do
            {
                current = snapshot;
                snapshot = System.Threading.Interlocked.CompareExchange(ref _RequestFailedEvent, current + value, snapshot);
            }
            while (snapshot != current);
        }

        remove
        {
            Action<string> snapshot = _RequestFailedEvent;
            Action<string> current;
            do
            {
                current = snapshot;
                snapshot = System.Threading.Interlocked.CompareExchange(ref _RequestFailedEvent, current - value, snapshot);
            }
            while (snapshot != current);
        }
#pragma warning restore 0420
    }

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    private Action<string> _RequestSucceededEvent;

    public event Action<string> RequestSucceededEvent
    {
#pragma warning disable 0420
        add
        {
            Action<string> snapshot = _RequestSucceededEvent;
            Action<string> current;
            do
            {
                current = snapshot;
                snapshot = System.Threading.Interlocked.CompareExchange(ref _RequestSucceededEvent, current + value, snapshot);
            }
            while (snapshot != current);
        }

        remove
        {
            Action<string> snapshot = _RequestSucceededEvent;
            Action<string> current;
            do
            {
                current = snapshot;
                snapshot = System.Threading.Interlocked.CompareExchange(ref _RequestSucceededEvent, current - value, snapshot);
            }
            while (snapshot != current);
        }
#pragma warning restore 0420
    }

    public string url { get; private set; }
    public bool allowInvalidResponse;

    private WWW www;

    public WebRequestHandler(string url)
    {
        this.url = url;
    }

    public WebRequestHandler(string url, bool allowInvalidResponse) : this(url)
    {
        this.allowInvalidResponse = allowInvalidResponse;
    }

    public IEnumerator Start(WWWForm postData, Action<string> requestSucceededHandler = null, Action<string> requestFailedHandler = null)
    {
        // Only one request per handler at a time; a call made while one is running ends at once
        // with no callbacks.
        if (IsProcessing()) yield break;

        if(postData != null)
        {
            www = new WWW(url, postData);
        } else
        {
            www = new WWW(url);
        }
        while(true)
        {
            // Stop nulls www, which ends this loop without invoking any handler.
            if (www == null) yield break;
            if (www.isDone) break;
            yield return null;
        }
        
        // Kept in a local because a callback below may call Start again and replace www; the final
        // check then disposes only this request and leaves the new one in place.
        WWW request = www;
        if (!string.IsNullOrEmpty(www.error))
        {
            if (requestFailedHandler != null)
            {
                requestFailedHandler(www.error);
            }
            OnRequestFailed(request.error);
        }
        else
        {
            // A response the parser marks unsuccessful is routed to the failure handlers with its
            // data instead of a transport error.
            WebResponse response = WebResponse.Parse(www.text, allowInvalidResponse);
            if (!response.success)
            {
                if (requestFailedHandler != null)
                {
                    requestFailedHandler(response.data);
                }
                OnRequestFailed(response.data);
            }
            else
            {
                if (requestSucceededHandler != null)
                {
                    requestSucceededHandler(response.data);
                }
                OnRequestSucceeded(response.data);
            }
        }
        request.Dispose();
        if (www == request) www = null;
    }

    public void Stop()
    {
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    public bool IsProcessing()
    {
        return www != null && !www.isDone;
    }

    public float GetDownloadProgress()
    {
        // Returns 0 once the request has finished, not 1, since IsProcessing is false then.
        if (IsProcessing() && www != null)
        {
            return www.progress;
        }
        return 0;
    }

    public float GetUploadProgress()
    {
        if (IsProcessing() && www != null)
        {
            return www.uploadProgress;
        }
        return 0;
    }

    private void OnRequestFailed(string data)
    {
        // Copied to a local so an unsubscribe on another thread cannot null the field between the
        // check and the call.
        var handler = _RequestFailedEvent;
        if (handler != null) handler(data);
    }

    private void OnRequestSucceeded(string data)
    {
        var handler = _RequestSucceededEvent;
        if (handler != null) handler(data);
    }
}
