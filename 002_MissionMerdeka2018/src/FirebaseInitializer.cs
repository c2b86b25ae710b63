/*
 * Starts Firebase's dependency check-and-fix at startup and only logs the resulting status when it
 * is not Available; nothing here waits on it.
 */
using System;
using Firebase;
using UnityEngine;

public class FirebaseInitializer : MonoBehaviour
{
    void Start ()
    {
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus != DependencyStatus.Available)
            {
                Debug.Log(String.Format(
                    "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }
}
