using UnityEngine;

/// <summary>
/// A UI view with one shared instance. A closed view is inactive and cannot be found, so the
/// instance is also kept from the view's Awake.
/// </summary>
public class UIViewSingleton<T> : UIViewController where T : UIViewController
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
            }
            return _instance;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        if (_instance == null)
        {
            _instance = this as T;
        }
    }
}
