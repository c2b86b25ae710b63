/*
 * Reads and writes PlayerPrefs by C# type, sending each type to the PlayerPrefs call that holds
 * it, so a value written with Set reads back through Get with the same T.
 */
using System;
using UnityEngine;

/// <summary>
/// Typed PlayerPrefs: bool (stored as 1 or 0), int, float and string.
/// </summary>
public static class PlayerPrefsExtensions
{
    public static T Get<T>(string key, T defaultValue)
    {
        // A missing key returns defaultValue without reading, so a stored zero is still told apart
        // from no value.
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }

        object value;
        if (typeof(T) == typeof(bool))
        {
            // Any nonzero int reads as true, so a key set elsewhere to 2 still reads back as true.
            value = PlayerPrefs.GetInt(key) != 0;
        }
        else if (typeof(T) == typeof(int))
        {
            value = PlayerPrefs.GetInt(key);
        }
        else if (typeof(T) == typeof(float))
        {
            value = PlayerPrefs.GetFloat(key);
        }
        else if (typeof(T) == typeof(string))
        {
            value = PlayerPrefs.GetString(key);
        }
        else
        {
            throw new NotSupportedException("PlayerPrefs cannot store " + typeof(T).Name);
        }
        // In each branch the boxed value's type equals T, so the cast only unboxes.
        return (T)value;
    }

    public static void Set<T>(string key, T value)
    {
        object boxed = value;
        // Set tests the runtime value; a bool is kept as the int 1 or 0 that Get<bool> turns back.
        if (boxed is bool)
        {
            PlayerPrefs.SetInt(key, (bool)boxed ? 1 : 0);
        }
        else if (boxed is int)
        {
            PlayerPrefs.SetInt(key, (int)boxed);
        }
        else if (boxed is float)
        {
            PlayerPrefs.SetFloat(key, (float)boxed);
        }
        else if (typeof(T) == typeof(string))
        {
            PlayerPrefs.SetString(key, (string)boxed);
        }
        else
        {
            throw new NotSupportedException("PlayerPrefs cannot store " + typeof(T).Name);
        }
    }
}
