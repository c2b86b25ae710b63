using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Names of the messages sent through Messenger.
/// </summary>
public static class Message
{
    public const string CurrencyUpdated = "CurrencyUpdated";
}

/// <summary>
/// The game's event hub: listeners register for a message name and every broadcast of that name
/// calls them, passing the broadcast's argument if it has one.
/// </summary>
public static class Messenger
{
    private static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    /// <summary>
    /// Listeners last until the scene changes, so the trackers that live on add theirs again when
    /// the next scene is loaded.
    /// </summary>
    static Messenger()
    {
        SceneManager.sceneUnloaded += scene => listeners.Clear();
    }

    public static void AddListener(string message, Action listener)
    {
        Add(message, listener);
    }

    public static void AddListener<T>(string message, Action<T> listener)
    {
        Add(message, listener);
    }

    public static void RemoveListener(string message, Action listener)
    {
        Remove(message, listener);
    }

    public static void RemoveListener<T>(string message, Action<T> listener)
    {
        Remove(message, listener);
    }

    public static void Broadcast(string message)
    {
        Delegate listener;
        if (listeners.TryGetValue(message, out listener))
        {
            ((Action)listener)();
        }
    }

    /// <summary>
    /// A listener taking a base type of T also receives the broadcast, e.g. Action&lt;Entity&gt;
    /// for a PlayerEntity argument.
    /// </summary>
    public static void Broadcast<T>(string message, T arg)
    {
        Delegate listener;
        if (listeners.TryGetValue(message, out listener))
        {
            ((Action<T>)listener)(arg);
        }
    }

    private static void Add(string message, Delegate listener)
    {
        Delegate existing;
        listeners.TryGetValue(message, out existing);
        listeners[message] = Delegate.Combine(existing, listener);
    }

    private static void Remove(string message, Delegate listener)
    {
        Delegate existing;
        if (listeners.TryGetValue(message, out existing))
        {
            Delegate remaining = Delegate.Remove(existing, listener);
            if (remaining == null)
            {
                listeners.Remove(message);
            }
            else
            {
                listeners[message] = remaining;
            }
        }
    }
}
