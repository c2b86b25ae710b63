/*
 * Keeps a static history of scene names and loads scenes either directly or behind a transition
 * view. GoToScene shows the transition controller and waits for its ViewReadyEvent, after which
 * OnTransitionReady loads the scene and OnSceneLoaded closes the view. ApplicationLoadLevel
 * records the target in history, then loads synchronously or through a coroutine that feeds
 * progress to the controller. GoToPreviousScene drops the last history entry and loads the one
 * before it. The instance persists across loads, and extra instances destroy themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSceneManager : Singleton<GameSceneManager>
{
    /// <summary>
    /// Static so the history outlives instances; the last entry is the current scene and the one
    /// before it is the previous scene.
    /// </summary>
    private static List<string> sceneHistoryList = new List<string>();

    public SceneTransitionController sceneTransitionController;

    public bool loadLevelAsync;
    /// <summary>
    /// When set, reported progress rises at asyncLoadingProgressStep per unscaled second, is capped
    /// at real progress below 0.9, and scene activation waits until it reaches 1.
    /// </summary>
    public bool clampAsncLoadingProgress;
    /// <summary>
    /// At 0.3, the clamped progress needs about 3.3 unscaled seconds to climb from 0 to 1.
    /// </summary>
    public float asyncLoadingProgressStep = 0.3f;

    /// <summary>
    /// Holds the target between Show and the ViewReadyEvent callback.
    /// </summary>
    private string sceneToTransition;

    // Used for async (AsyncOperation) loading only.
    private AsyncOperation loadingOperation;
    private float asyncLoadingProgress;



    private void Awake()
    {
        // A duplicate leaves before touching history or events, so only the first instance
        // registers the sceneLoaded handler.
        if (GameSceneManager.instance != null && GameSceneManager.instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // DontDestroyOnLoad only works on root objects, so the manager is detached first.
        transform.parent = null;
        DontDestroyOnLoad(gameObject);

        string currentSceneName = SceneManager.GetActiveScene().name;
        // Seeds history with the starting scene so the current and previous lookups have a base.
        sceneHistoryList.Add(currentSceneName);

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        if (this == GameSceneManager.instance)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Close the transition view after loading the new scene.
        if (this == GameSceneManager.instance && sceneTransitionController != null && sceneTransitionController.viewState != ViewState.Closed)
        {
            sceneTransitionController.Close();
        }
    }



    /// <summary>
    /// Same-name requests go through here; ApplicationLoadLevel adds no duplicate history entry for
    /// them.
    /// </summary>
    public static void ReloadCurrentScene()
    {
        string currentSceneName = GameSceneManager.GetCurrentSceneName();
        GoToScene(currentSceneName);
    }

    public static void GoToScene(int sceneIndex, bool ignoreIfSameScene = false)
    {
        // Build index becomes a bare scene name, e.g. "Assets/Scenes/Menu.unity" gives "Menu".
        string scenePath = SceneUtility.GetScenePathByBuildIndex(sceneIndex);
        GoToScene(System.IO.Path.GetFileNameWithoutExtension(scenePath), ignoreIfSameScene);
    }

    public static void GoToScene(string sceneName, bool ignoreIfSameScene = false)
    {
        string currentSceneName = GetCurrentSceneName();
        if (ignoreIfSameScene && currentSceneName == sceneName)
        {
            return;
        }

        // If the game scene manager instance is not found or the transition controller is not assigned, load the scene without transition.
        if (GameSceneManager.instance == null || GameSceneManager.instance.sceneTransitionController == null)
        {
            ApplicationLoadLevel(sceneName);
            return;
        }

        // Load the scene with transition.
        if (GameSceneManager.IsTransitioning() == false)
        {
            GameSceneManager.instance.sceneToTransition = sceneName;
            // OnTransitionReady unsubscribes itself, so each Show loads exactly one scene.
            GameSceneManager.instance.sceneTransitionController.ViewReadyEvent += GameSceneManager.instance.OnTransitionReady;
            GameSceneManager.instance.sceneTransitionController.Show();
        }
    }

    public static void GoToPreviousScene()
    {
        string previousSceneName = GetPreviousSceneName();

        // History is only popped when the request will actually load, so a dropped request leaves
        // it intact.
        bool requestIgnored = GameSceneManager.instance != null && GameSceneManager.instance.sceneTransitionController != null && IsTransitioning();
        if (previousSceneName != null && !requestIgnored)
        {
            // Example: history [A,B,C] pops to [A,B]; B then equals the current entry, so
            // ApplicationLoadLevel appends nothing.
            sceneHistoryList.RemoveAt(sceneHistoryList.Count - 1);
            GoToScene(previousSceneName);
        }
    }

    public static string GetPreviousSceneName()
    {
        // With only the starting scene recorded there is no previous scene, so null is returned.
        if (sceneHistoryList.Count > 1)
        {
            return sceneHistoryList[sceneHistoryList.Count - 2];
        }
        return null;
    }

    
    public static string GetCurrentSceneName()
    {
        // Retrive the scene name from our history list.
        if (sceneHistoryList.Count > 0)
        {
            return sceneHistoryList[sceneHistoryList.Count - 1];
        }
        else
        {
            // Falls back to the active scene only while history is still empty.
            return SceneManager.GetActiveScene().name;
        }
    }

    public static bool IsTransitioning()
    {
        if (GameSceneManager.instance == null)
        {
            return false;
        }

        // Check whether the scene is transitioning with transition if the controller is assigned.
        if (GameSceneManager.instance.sceneTransitionController != null)
        {
            // Any state but Closed counts, which includes the load itself, since the view closes
            // only in OnSceneLoaded.
            return GameSceneManager.instance.sceneTransitionController.viewState != ViewState.Closed;
        }
        // Otherwise check async loading status.
        else
        {
            // Without a controller only an unfinished async load counts; synchronous loads never
            // report transitioning.
            return GameSceneManager.instance.loadingOperation != null && !GameSceneManager.instance.loadingOperation.isDone;
        }
    }

    private void OnTransitionReady()
    {
        sceneTransitionController.ViewReadyEvent -= OnTransitionReady;
        ApplicationLoadLevel(sceneToTransition);
    }

    private static void ApplicationLoadLevel(string sceneName)
    {
        // Add to the history list. No duplicated name is allowed.
        string currentSceneName = GameSceneManager.GetCurrentSceneName();
        // Only the last entry is compared, so a reload doesn't grow history, but A then B then A
        // appends A again.
        if (currentSceneName != sceneName)
        {
            sceneHistoryList.Add(sceneName);
        }
            
        // Load the scene.
        if (GameSceneManager.instance != null && GameSceneManager.instance.loadLevelAsync)
        {
            // Runs on the persistent instance so the coroutine survives the scene change.
            GameSceneManager.instance.StartCoroutine(GameSceneManager.instance.LoadLevelAsync(sceneName));
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    private IEnumerator LoadLevelAsync(string sceneName)
    {
        asyncLoadingProgress = 0;

        loadingOperation = SceneManager.LoadSceneAsync(sceneName);

        if (clampAsncLoadingProgress)
        {
            // Holding activation stops the scene switching before the clamped progress reaches 1.
            loadingOperation.allowSceneActivation = false;
        }
        
        while (true)
        {
            if (clampAsncLoadingProgress)
            {
                asyncLoadingProgress += asyncLoadingProgressStep * Time.unscaledDeltaTime;

                // With activation held, Unity's progress stops at 0.9, so the cap applies only
                // below that and the value may then rise freely to 1.
                if (loadingOperation.progress < 0.9f)
                {
                    asyncLoadingProgress = Mathf.Clamp(asyncLoadingProgress, 0, loadingOperation.progress);
                }

                // Once released, isDone turns true a few frames later and ends the loop.
                if (asyncLoadingProgress >= 1f)
                {
                    loadingOperation.allowSceneActivation = true;
                }
            }
            else
            {
                asyncLoadingProgress = loadingOperation.progress;
            }

            if (this.sceneTransitionController != null)
            {
                sceneTransitionController.UpdateLoadingProgress(asyncLoadingProgress);
            }

            if (loadingOperation.isDone)
            {
                break;
            }

            yield return null;
        }
    }

}
