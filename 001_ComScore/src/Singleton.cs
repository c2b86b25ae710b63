using UnityEngine;

/// <summary>
/// Gives a MonoBehaviour one shared instance: the cached one, or else the first found in the
/// loaded scenes. Nothing is created when none exists, so callers can test for null.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a new scene's copy is found again.
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}
